/*
 * Keeps the on-disk "more games" data up to date for moreController. Start creates the local logo
 * and background folders, adds the googleplay suffix to the list URL and remote folders, and
 * fetches the JSON list. If the first entry's Version differs from the PlayerPrefs "MoreVersion",
 * one logo and one background download starts per entry. Each saved PNG bumps a counter, and when
 * both counters equal the entry count the version and JSON text are stored and isFinishUpdate is
 * set. A matching version sets isFinishUpdate straight away.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using System.IO;
using System.Collections.Generic;
public class moreInfo : MonoBehaviour
{
    public static moreInfo instance;
    private string logopath = "/MoreImage/logo";
    private string bgpath = "/MoreImage/bg";
    private string txtUrl = "http://moregames.example/MoreGame/test2.php?platform=";

    private string jsonStr = string.Empty;
    private static string localTxTpath = "/more.txt";
    public bool isFinishUpdate = false;

    private static string savelogoPath = "/MoreImage/logo";
    private static string savebgPath = "/MoreImage/bg";
    private static string TexUrl = "http://moregames.example/MoreGame";
    private string VersionStr = string.Empty;
    private int totalTexNum = 0;
    private int bgTexNum = 0;
    private int logoTexNum = 0;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        if (!Directory.Exists(Application.persistentDataPath + savelogoPath))
        {
            Directory.CreateDirectory(Application.persistentDataPath + savelogoPath);
        }
        if (!Directory.Exists(Application.persistentDataPath + savebgPath))
        {
            Directory.CreateDirectory(Application.persistentDataPath + savebgPath);
        }
        // Suffixes are appended in Start, so the remote folders become "_googleplay" ones while
        // the local save folders keep their plain names.
        txtUrl += "googleplay";
        logopath += "_googleplay";
        bgpath += "_googleplay";
        localTxTpath = "/more_googleplay.txt";
        StartCoroutine(GetMoreInfo());


    }

    IEnumerator GetMoreInfo()
    {
        WWW www = new WWW(txtUrl);
        Debug.Log(txtUrl);
        yield return www;

        if (www.isDone)
        {
            byte[] bytes = www.bytes;
            jsonStr = System.Text.Encoding.UTF8.GetString(bytes);
            Debug.Log(jsonStr);
            // On a request error nothing is saved and isFinishUpdate stays false, so
            // moreController falls back to any earlier cache or the bundled list.
            if (www.error != null && www.error.Length > 0)
            {
                Debug.Log(www.error);
            }
            else if (jsonStr.Length > 0 && (jsonStr[0] == '{' || jsonStr[0] == '['))
            {
                JsonData jd = JsonMapper.ToObject(jsonStr.Trim());
                totalTexNum = jd.Count;
                VersionStr = jd[0]["Version"].ToString();
                // PlayerPrefs returns an empty default when the key was never set, so the first
                // run always downloads.
                if (VersionStr != PlayerPrefs.GetString("MoreVersion"))
                {
                    for (int k = 0; k < jd.Count; k++)
                    {
                        StartCoroutine(SaveLogotoLocalPath(jd[k]["mainID"].ToString()));
                        StartCoroutine(SaveBgtoLocalPath(jd[k]["mainID"].ToString()));

                    }
                }
                else
                {
                    isFinishUpdate = true;
                }

            }
        }
    }

    IEnumerator SaveLogotoLocalPath(string texname)
    {
        WWW www = new WWW(TexUrl + logopath + "/" + texname + ".png");
        yield return www;
        if (www.isDone)
        {
            if (www.error == null || www.error.Length <= 0)
            {


                string logoFile = Application.persistentDataPath + savelogoPath + "/" + texname + ".png";
                // A file is written only when the received byte count equals the Content-Length
                // header and the target lies inside the save folder. Otherwise the counter is not
                // bumped, completion is never reached, and the version is not stored.
                if (www.responseHeaders["CONTENT-LENGTH"] == www.bytes.Length.ToString()
                    && IsInsideFolder(Application.persistentDataPath + savelogoPath, logoFile))
                {
                    File.WriteAllBytes(logoFile, www.bytes);
                    logoTexNum++;
                    CheckDownloadFinished();
                }


            }
        }
    }

    IEnumerator SaveBgtoLocalPath(string texname)
    {
        WWW www = new WWW(TexUrl + bgpath + "/" + texname + ".png");
        yield return www;

        if (www.isDone)
        {
            if (www.error == null || www.error.Length <= 0)
            {
                string bgFile = Application.persistentDataPath + savebgPath + "/" + texname + ".png";
                if (www.responseHeaders["CONTENT-LENGTH"] == www.bytes.Length.ToString()
                    && IsInsideFolder(Application.persistentDataPath + savebgPath, bgFile))
                {
                    File.WriteAllBytes(bgFile, www.bytes);
                    bgTexNum++;
                    CheckDownloadFinished();

                }
            }
        }
    }

    /// <summary>
    /// Both paths are fully resolved, and the folder gets exactly one trailing separator, so a
    /// sibling such as "bgX" or a name with ".." fails the prefix test. Any exception from path
    /// resolution yields false.
    /// </summary>
    private static bool IsInsideFolder(string folder, string filePath)
    {
        try
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(filePath).StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Runs after every successful save. With 4 entries it completes only once 4 logos and 4
    /// backgrounds are saved, and only then are the version and JSON persisted together.
    /// </summary>
    private void CheckDownloadFinished()
    {
        if (bgTexNum == logoTexNum && bgTexNum == totalTexNum)
        {
            Debug.Log("DownLoadFinfished------------");
            isFinishUpdate = true;
            PlayerPrefs.SetString("MoreVersion", VersionStr);
            FileInfo t = new FileInfo(Application.persistentDataPath + localTxTpath);
            StreamWriter sw;
            // CreateText overwrites any earlier cache file with the new JSON.
            sw = t.CreateText();
            sw.Write(jsonStr);
            sw.Close();
            sw.Dispose();

        }
    }
}
