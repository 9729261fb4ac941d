using UnityEngine;

/// <summary>
/// Lazy singleton; its web page, store and share hooks are empty bodies.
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
        
    }

    #region 公司的社交账号

    public void OpenINS()
    { 
        
    }
    public void OpenTwitter()
    {
        
    }

    public void OpenYoutube()
    {
        
    }
    public void OpenFacebook()
    {
        
    }
    public void OpenWeibo()
    {
        
    }

    #endregion

    public void OpenEvaluationAppstore()
    {
    }

   

    public void ShowRestoreBox()
    {
        // msg is fetched but nothing is shown with it.
        string msg = LanguageManager.instance.GetUILanguage()["restoreMessage"].ToString();
    }

    public void OpenAppstore()
    {
    }

    /// <summary>
    /// Each branch matches one platform; any other platform falls through with no action.
    /// </summary>
    public void ShareToAll(string message, byte[] imgBytes)
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {

        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
        else if (Application.platform == RuntimePlatform.Android)
        {

        }
    }
}
