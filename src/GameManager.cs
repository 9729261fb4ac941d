/*
 * Persistent manager for the rest-reminder timer and the evaluation flag. In keep-eye mode Update
 * counts play time up to GameTime, then shows a "RelaxPage" under the Canvas and counts relax time
 * up to RelaxTime. After that it removes the page and restarts both counters. SetGameTime,
 * SetRelaxTime and OpenKeepEyeModel change these limits and reset the matching timers.
 * SetisShowEvalute records a time; when focus returns at least five seconds later,
 * OnApplicationFocus sets the "isEvalute" pref that GameData checks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;


//此类应为此游戏中唯一保持不删除的物体中，可用于保存一些极为重要的数据
public class GameManager : MonoBehaviour {

    /// <summary>
    /// The last Awake wins. A second instance, from the first scene loaded again, replaces this
    /// reference and the older one is destroyed, so only one runs the timers.
    /// </summary>
    public static GameManager instance;
    private string currentTransport=string.Empty;
    private bool isKeepEyeMode = true;
    /// <summary>
    /// Seconds of play before a rest; with the defaults 3600 s of play are followed by 120 s of
    /// rest.
    /// </summary>
    private float GameTime = 3600;
    private float RelaxTime = 120;
    private float gametimer = 0;
    private float relaxtimer = 0;
    private bool isshowAd = true;
    public bool isfirstGame = true;
    private float adtimer;
    
	void Awake () 
    {
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
        DontDestroyOnLoad(this);
   
	}

    void Start()
    {
        
    }
	// Update is called once per frame
    void Update()
    {
        if (isKeepEyeMode)
        {
            // Time.deltaTime adds scaled time, so the count stops while Time.timeScale is 0.
            if (gametimer < GameTime)
            {
                gametimer = gametimer + Time.deltaTime;
            }
            else
            {
                // Looked up by path every frame after play time runs out; the page is created once
                // and later frames only update its countdown.
                if (!GameObject.Find("Canvas/RelaxPage"))
                {
                    relaxG = Resources.Load("UIPrefab/RelaxPage") as GameObject;
                    relaxG = GameObject.Instantiate(relaxG, Vector3.zero, Quaternion.identity);
                    relaxG.name = "RelaxPage";
                    // Needs a GameObject named "Canvas" in the active scene at the moment play
                    // time runs out.
                    relaxG.transform.SetParent(GameObject.Find("Canvas").transform);
                    relaxG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                    // Zero offsets make the page fill the canvas when the prefab's anchors are
                    // stretched.
                    relaxG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    relaxG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                    relaxG.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    // Passes the remaining seconds, for example 120 - 30.5 = 89.5. This is skipped
                    // on the frame the page is created.
                    GameObject.Find("Canvas/RelaxPage").GetComponent<UI_relaxpage>().SetTime(RelaxTime - relaxtimer);
                }
                if (relaxtimer < RelaxTime)
                {
                    relaxtimer = relaxtimer + Time.deltaTime;
                }
                else
                {
                    // Both counters reset here, so the next play period starts from zero.
                    Destroy(GameObject.Find("Canvas/RelaxPage").gameObject);
                    gametimer = 0;
                    relaxtimer = 0;
                }
            }
        }
    }

    public void SetisShowad(bool tempad)
    {
        isshowAd = tempad;
    }

    /// <summary>
    /// Takes whole seconds and restarts the play count but leaves the relax count alone.
    /// </summary>
    public void SetGameTime(int time)
    {
        GameTime = time;
        gametimer = 0;
    }
    public void SetRelaxTime(int time)
    {
        RelaxTime = time;
        relaxtimer = 0;
    }
    private GameObject relaxG;
    /// <summary>
    /// Switching the mode either way restarts both counters.
    /// </summary>
    public void OpenKeepEyeModel(bool isopen)
    {
        isKeepEyeMode = isopen;
        gametimer = 0;
        relaxtimer = 0;
    }
    public bool GetisOpneKeepEyeMode()
    {
        return isKeepEyeMode;
    }
    public float GetrelaxTimer()
    {
        return relaxtimer;
    }

    void OnDestroy()
    {
        
    }

    //是否弹出评价页面  
    public void SetisShowEvalute()
    {
        // Saved in the same format that OnApplicationFocus parses back with DateTime.TryParse.
        PlayerPrefs.SetString("intervalTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
        isshowEvalute = true;
    }
    private bool isshowEvalute=false;
    private void OnApplicationFocus(bool focus)
    {
        // Only regaining focus is handled; an unparseable or missing "intervalTime" ends the
        // check.
        if (focus)
        {
            DateTime datetime;
            if(!DateTime.TryParse(PlayerPrefs.GetString("intervalTime"),out datetime)){
                return;
            }
            if (isshowEvalute)
            {
                // A return under five seconds leaves the flag set, so a later focus that is five
                // seconds past the saved time still marks the evaluation.
                if ((DateTime.Now - datetime).TotalSeconds >= 5)
                {
                    PlayerPrefs.SetInt("isEvalute", 1);
                    isshowEvalute = false;
                }
            }
        }
    }
}
