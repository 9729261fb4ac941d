/*
 * Each social and store method passes a URL from GameSettingCon through OpenPage to
 * Application.OpenURL, while restore messages and image shares are handed to PluginManager.
 */
using UnityEngine;

/// <summary>
/// Lazy singleton that opens web and store pages and hands shares to the share plugin.
/// </summary>
public class OpenWebPage
{
    private static OpenWebPage _instance;
    public static OpenWebPage instance
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new OpenWebPage();
            }
            return _instance; 
        }   
    }

    public void OpenPage(string url)
    { 
        Application.OpenURL(url);
    }

    #region 公司的社交账号

    public void OpenINS()
    { 
        OpenPage(GameSettingCon.instaUrl);
    }
    public void OpenTwitter()
    {
        OpenPage(GameSettingCon.twtterUrl);
    }

    public void OpenYoutube()
    {
        OpenPage(GameSettingCon.youtubeUrl);
    }
    public void OpenFacebook()
    {
        OpenPage(GameSettingCon.facebookUrl);
    }
    public void OpenWeibo()
    {
        OpenPage(GameSettingCon.microblogUrl);
    }

    #endregion

    /// <summary>
    /// Opens the same store URL as OpenAppstore.
    /// </summary>
    public void OpenEvaluationAppstore()
    {
        OpenPage(GameSettingCon.storeUrl);
    }

   

    public void ShowRestoreBox()
    {
        // Reads the "restoreMessage" entry from the current UI language table and shows it as a
        // hint.
        string msg = LanguageManager.instance.GetUILanguage()["restoreMessage"].ToString();
        PluginManager.Instance.ShowHint(msg);
    }

    public void OpenAppstore()
    {
        OpenPage(GameSettingCon.storeUrl);
    }

    public void ShareToAll(string message, byte[] imgBytes)
    {
        // Only iOS and Android builds share, passing the whole byte array and its length. WebGL
        // and every other platform do nothing, and a null imgBytes throws on the two sharing
        // platforms.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {

        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PluginManager.Instance.sharePlugin.ShareImage(message, imgBytes, imgBytes.Length);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            PluginManager.Instance.sharePlugin.ShareImage(message, imgBytes, imgBytes.Length);
        }
    }
}
