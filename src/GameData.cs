/*
 * Holds process-wide game settings and decides when to open the evaluation page. isShowEvalute
 * opens the page only when the "isEvalute" pref is 0, at least a day has passed since the
 * "EvaluteTime" pref, and enough qualifying calls have been counted. GameManager writes
 * "isEvalute" and LorroFenUIManager shows the page.
 */
using UnityEngine;
using System;

//游戏数据缓存类
public class GameData
{
    private static GameData _instance;

    public static GameData Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new GameData();
            }
            return _instance;
        }
    }

    //Player
    public string gameType = string.Empty;
    public string difficultyLevel = "beginner";
    public string gamelevel = string.Empty;
    /// <summary>
    /// In memory only, so the count starts again at zero on every launch.
    /// </summary>
    private int evaluteCallCount = 0;
    public bool showStar=false;
    public float designScale;

    public enum iapType
    {
        IAPID_Fraction,
        IAPID_Line,
        IAPID_Pattern,
        IAPID_Compare,
        IAPID_Logical
    }
    public iapType currentIapType;
    public void isShowEvalute()
    {
        if (PlayerPrefs.GetInt("isEvalute")==0&&CalculateTime(PlayerPrefs.GetString("EvaluteTime")))
        {
            // The count goes 0→1→2→3 on the first three qualifying calls; the fourth opens the
            // page, resets the count and saves the time. This needs a GameObject named "Canvas".
            if (evaluteCallCount > 2)
            {
                evaluteCallCount = 0;
                LorroFenUIManager.instance.ShowLorroFenEvalute(GameObject.Find("Canvas").transform);
                PlayerPrefs.SetString("EvaluteTime",DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
            {
                evaluteCallCount = evaluteCallCount + 1;
            }
        }
    }
    private bool CalculateTime(string time)
    {
        DateTime datetime;
        // A missing or unparseable time counts as long enough ago.
        if (time==string.Empty||(!DateTime.TryParse(time,out datetime)))
        {
            return true;
        }
        else
        {
            // Days truncates, so 23 hours elapsed gives 0 and returns false, while 25 hours gives
            // 1 and returns true.
            if ((DateTime.Now - datetime).Days < 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
    public string GetRandomRightSound()
    {
        string[] voice = { "right1", "right2", "right3", "right4" };
        // The int overload of Random.Range excludes the upper bound, so the index is 0 to 3.
        return voice[UnityEngine.Random.Range(0, voice.Length)];
    }
}
