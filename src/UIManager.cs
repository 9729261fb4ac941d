/*
 * Creates and places the game's UI prefabs (pages, counters, effects and characters), turns touch
 * input off and on, and loads scenes. Every helper follows the same path: load a prefab from
 * Resources, cache it in a static field, instantiate it, parent it under a caller-supplied
 * transform, then reset scale and RectTransform offsets so it fits there. Some pages keep a single
 * static instance that is reused across calls, while others get a new copy each time. Callers
 * reach everything through the lazily created singleton instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class UIManager : MonoBehaviour
{
    public static readonly float LevelUpTime = 2f;

    public static readonly float PeriodUpTime = 2f;

    private static UIManager _instance = null;

    public static UIManager instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so a new holder is
            // created after the old one is gone.
            if (_instance == null)
            {
                // AddComponent runs Awake at once, while isAwakeInit still holds its initializer
                // value true. So the new object is also kept across scene loads and registered
                // before the flag is cleared on the next line.
                _instance = new GameObject { name = "UIManager" }.AddComponent<UIManager>();
                _instance.isAwakeInit = false;
            }
            return _instance;
        }
    }
    void Awake()
    {
        // Only an instance whose flag is still true when Awake runs survives scene loads and
        // becomes the shared instance.
        if (this.isAwakeInit)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
    }

    void OpenScene(string sceneName, float delayTime = 0.0f, bool syncOpen = false)
    {
    }

    /// <summary>
    /// The default unlockTime of -1 keeps input blocked until UnlockScreen is called. A positive
    /// value schedules the unlock automatically.
    /// </summary>
    public void LockScreen(float unlockTime = -1.0f)
    {
        StartCoroutine(this.LockScreenCoroutine(unlockTime));
    }

    public void UnlockScreen()
    {
        // A lock still waiting out its short delay is dropped, so it cannot land after this unlock.
        StopAllCoroutines();
        StartCoroutine(this.UnlockScreenCoroutine(0.0f));
    }

    public IEnumerator LockScreenCoroutine(float unlockTime)
    {
        // The short wait delays the lock to a later frame instead of cutting off input during the
        // current one.
        yield return new WaitForSeconds(0.01f);
        // Input is blocked by disabling the scene object named EventSystem, so every UI control
        // stops receiving pointer events at once.
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
        if(unlockTime>0.0f)
        {
            StartCoroutine(this.UnlockScreenCoroutine(unlockTime));
        }
    }

    public IEnumerator UnlockScreenCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        var es = GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>();
        // Turning the component off and then on runs its disable and enable callbacks, and it
        // always ends enabled whatever its previous state.
        es.enabled = false;
        es.enabled = true;
    }

    public static void DestroyChildren(Transform transform)
    {
        if (transform == null) return;
        // Destroy is deferred to the end of the frame, so the loop can walk the children while
        // removing them. They are still present until then.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void BackGameSelectScene(float delay = 0f)
    {
        // The scene load runs through ScheduleManager.Schedule after the given delay instead of
        // immediately.
        ScheduleManager.Schedule(delegate ()
        {
            SceneManager.LoadScene("Start");
        }, delay);
    }

    public void GoHomeScene(float delay = 0f)
    {
        ScheduleManager.Schedule(delegate ()
        {
            SceneManager.LoadScene("Home");
        }, delay);
    }

    public void ShowParticle(Transform parent, Vector3 pos, string path)
    {
        var go = GameObject.Instantiate(Resources.Load<GameObject>(path)).transform;
        // Assigning parent keeps the world position, so localPosition is set afterwards to place
        // the effect relative to the parent.
        go.parent = parent;
        go.localPosition = pos;
        var par = go.GetComponent<Particle2DSystem>();
        // A system that already plays on awake started when it was instantiated. Only systems that
        // don't are started here, which avoids a second Play call.
        if (!par.playOnAwake)
        {
            par.Play();
        }
    }
    public void ShowParticle3D(Transform parent, Vector3 pos, string path)
    {
        var go = GameObject.Instantiate(Resources.Load<GameObject>(path)).transform;
        go.parent = parent;
        go.localPosition = pos;
        // Scale is reset because reparenting keeps the world scale, which would otherwise shrink
        // or grow the effect with the parent's scale.
        go.localScale = Vector3.one;
        var pars= go.GetComponentsInChildren<ParticleSystem>();
        foreach(var par in pars)
        {
            if (!par.playOnAwake)
            {
                par.Play();
            }
        }
    }

    /// <summary>
    /// Both fields are static, so the cached prefab and the single gate instance are shared by
    /// every UIManager and outlive scene loads. A gate destroyed along with its scene compares
    /// equal to null and is rebuilt.
    /// </summary>
    private static GameObject parentalGatePrefab = null;
    private static GameObject parentalGate = null;
    /// <summary>
    /// Calling this again reuses and reactivates the same gate rather than stacking copies. With a
    /// null canvas nothing is moved or shown, and the gate from a previous call is returned.
    /// </summary>
    public ParentalGate ShowParentalGate(Transform canvas)
    {
        if (canvas != null)
        {
            if (parentalGatePrefab == null)
            {
                parentalGatePrefab = Resources.Load<GameObject>("UIPrefab/ParentalGate");
            }
            if (parentalGate == null)
            {
                parentalGate = GameObject.Instantiate(parentalGatePrefab);
            }
            parentalGate.SetActive(true);
            parentalGate.GetComponent<ParentalGate>().RefreshText();
            // SetParent keeps the world transform, so the scale and offsets are reset afterwards
            // to make the gate fit the new canvas.
            parentalGate.transform.SetParent(canvas);
            parentalGate.transform.localScale = Vector3.one;
            // Zero offsets put the rect's edges on its anchors. With stretched anchors, the page
            // then fills the canvas exactly.
            parentalGate.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            parentalGate.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
        return parentalGate.GetComponent<ParentalGate>();
    }

    private static GameObject settingPrefab = null;
    private static GameObject settingInst = null;
    /// <summary>
    /// The normalSetting argument isn't read. The same single settings instance is shown either
    /// way.
    /// </summary>
    public void ShowGameSetting(Transform canvas, bool normalSetting = true)
    {
        if (canvas != null)
        {
            if (settingPrefab == null)
            {
                settingPrefab = Resources.Load<GameObject>("Prefabs/GameSetting/GameSetting");
            }
            if (settingInst == null)
            {
                settingInst = GameObject.Instantiate(settingPrefab);
            }

            settingInst.SetActive(true);
            settingInst.transform.SetParent(canvas);
            settingInst.transform.localScale = Vector3.one;
            settingInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            settingInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            // Moving the panel to the last sibling draws it above everything else under the
            // canvas, even when it was already parented there.
            settingInst.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Cleared only for the holder that the instance getter creates. A UIManager placed in a scene
    /// keeps true and registers itself in Awake.
    /// </summary>
    private bool isAwakeInit = true;
    private static GameObject releaxPrefab = null;
    
    /// <summary>
    /// Unlike the gate and settings panels, this one creates a new copy on every call and returns
    /// it. The caller owns and removes it, and gets null when canvas is null.
    /// </summary>
    public GameObject ShowReleax(Transform canvas)
    {
        if (canvas != null)
        {
            if (releaxPrefab == null)
            {
                releaxPrefab = Resources.Load<GameObject>("Prefabs/Releax/Releax");
            }
            var releax = GameObject.Instantiate(releaxPrefab);
            releax.SetActive(true);
            releax.transform.SetParent(canvas);
            releax.transform.localScale = Vector3.one;
            releax.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            releax.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return releax;
        }
        return null;
    }

    /// <summary>
    /// Negative values mark the size as not computed yet. After the first call the cached size is
    /// returned unchanged.
    /// </summary>
    private float screenWidth = -1f;
    private float screenHeight = -1f;
    public Vector2 GetScreenSize()
    {
        if (screenWidth >= 0 && screenHeight >= 0)
            return new Vector2(screenWidth, screenHeight);

        float screenTopBorder;
        float screenBottomBorder;
        float screenLeftBorder;
        float screenRightBorder;

        
        // The viewport corner (1,1), taken at the camera's distance, gives the world-space
        // top-right corner of the view on the z = 0 plane.
        Vector3 vector = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(Camera.main.transform.position.z)));
        // The left and bottom borders mirror the right and top borders around the camera. For
        // example, a camera at x 0 with a right edge at 5.3 gives a left edge of -5.3 and a width
        // of 10.6.
        screenLeftBorder = Camera.main.transform.position.x - (vector.x - Camera.main.transform.position.x);
        screenRightBorder = vector.x;
        screenTopBorder = vector.y;
        screenBottomBorder = Camera.main.transform.position.y - (vector.y - Camera.main.transform.position.y);

        screenWidth = screenRightBorder - screenLeftBorder;
        screenHeight = screenTopBorder - screenBottomBorder;
        return new Vector2(screenWidth, screenHeight);
    }

    public Transform ShowLevelUp(Transform parentT, Vector3 pos)
    {
        // Every call creates a new effect that isn't cached. The returned transform lets the
        // caller move or destroy it.
        var levelupT = Instantiate(Resources.Load<Transform>("LevelUp2/levelup"));
        levelupT.parent = parentT;
        levelupT.localScale = Vector3.one;
        // The position is applied in world space after parenting, so pos is a world point, not one
        // relative to parentT.
        levelupT.position = pos;
        levelupT.Find("LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
        return levelupT;
    }

    public Transform ShowLevelUpInCanvas(Transform parentT)
    {
        var levelupT = Instantiate(Resources.Load<Transform>("LevelUp2/levelup"));
        levelupT.parent = parentT;
        levelupT.localScale = Vector3.one;
        // Here the effect is centred and stretched over the parent's rect instead of placed at a
        // world point.
        levelupT.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        levelupT.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        levelupT.GetComponent<RectTransform>().offsetMin = Vector2.zero;

        levelupT.Find("LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
        return levelupT;
    }

    private static GameObject goldPrefab = null;
    private static GameObject gold = null;
    /// <summary>
    /// The counter is created once with its text filled in. Later calls only refresh the text from
    /// the stored goldnum value, which reads 0 if it was never saved.
    /// </summary>
    public void ShowGoldPage(Transform canvas)
    {
        if(canvas!=null)
        {
            if(goldPrefab==null)
            {
                goldPrefab = Resources.Load<GameObject>("UIPrefab/gold");
            }
            if(gold==null)
            {
                gold = GameObject.Instantiate(goldPrefab);
                // The prefab's own anchored position is read before reparenting changes it, then
                // applied again below with z set to 0.
                var pos = gold.GetComponent<RectTransform>().anchoredPosition;
                gold.name = "gold";
                gold.SetActive(true);
                gold.transform.SetParent(canvas);
                // The counter is drawn at three quarters of its prefab size.
                gold.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                gold.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, pos.y, 0);
                gold.transform.Find("txt_goldnum").GetComponent<Text>().text = PlayerPrefs.GetInt("goldnum").ToString();
            }
            else
            {
                gold.transform.Find("txt_goldnum").GetComponent<Text>().text = PlayerPrefs.GetInt("goldnum").ToString();
            }
            
        }
    }

    private static GameObject coinPrefab = null;
    private static GameObject coin = null;
    /// <summary>
    /// Returns the single shared counter, which is created only once. Later calls don't reparent or
    /// reposition it, and the result is null if no canvas was ever given.
    /// </summary>
    public GameObject ShowCoin(Transform canvas)
    {
        if (canvas != null)
        {
            if (coinPrefab == null)
            {
                coinPrefab = Resources.Load<GameObject>("UIPrefab/coin");

                
            }
            if (coin == null)
            {
                coin = GameObject.Instantiate(coinPrefab);
                coin.name = "coin";
                coin.SetActive(true);
                coin.transform.SetParent(canvas);
                coin.transform.localScale = Vector3.one;
                coin.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                coin.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                coin.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            }
            
        }
        return coin;
    }

    private static GameObject evalutePrefab = null;
    private static GameObject evalute = null;
    /// <summary>
    /// Works like ShowCoin: it returns one shared rating page, stretched over the canvas on first
    /// creation and reused as-is afterwards.
    /// </summary>
    public GameObject ShowEvalute(Transform canvas)
    {
        if (canvas != null)
        {
            if (evalutePrefab == null)
            {
                evalutePrefab = Resources.Load<GameObject>("UIPrefab/Evalute");
            }
            if (evalute == null)
            {
                evalute = GameObject.Instantiate(evalutePrefab);
                evalute.name = "Evalute";
                evalute.SetActive(true);
                evalute.transform.SetParent(canvas);
                evalute.transform.localScale = Vector3.one;
                evalute.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                evalute.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                evalute.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            }

        }
        return evalute;
    }

    private static GameObject lockPrefab = null;
    /// <summary>
    /// Each call adds another lock page. Nothing here checks for one already under the canvas.
    /// </summary>
    public void ShowLockPage(Transform canvas)
    {
        if(canvas!=null)
        {
            if(lockPrefab==null)
            {
                lockPrefab = Resources.Load<GameObject>("UIPrefab/UI_lock");
            }
            var lockpage = GameObject.Instantiate(lockPrefab);
            lockpage.name = "Lock";
            lockpage.SetActive(true);
            lockpage.transform.SetParent(canvas);
            lockpage.transform.localScale = Vector3.one;
            lockpage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            lockpage.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            lockpage.GetComponent<RectTransform>().offsetMin = Vector2.zero;

        }
    }

    public void RandomGenerateDrgon(Transform parent,string Path)
    {
        // Range on integers excludes the upper bound, so header is 1, 2 or 3, each with a
        // one-in-three chance. With Path "a", header 2 loads drgonPrefab/a/girldrgon.
        var header = UnityEngine.Random.Range(1, 4);
        GameObject drgon = null;
        if (header == 1)
        {
            drgon = Resources.Load<GameObject>("drgonPrefab/"+Path+"/boydrgon");
        }
        else if(header==2)
        {
            drgon = Resources.Load<GameObject>("drgonPrefab/" + Path + "/girldrgon");
        }
        else
        {
            drgon = Resources.Load<GameObject>("drgonPrefab/" + Path + "/greendrgon");
        }
        drgon = GameObject.Instantiate(drgon);
        drgon.name = "drgon";
        // The prefab's anchored x and y are kept so the character appears where the prefab places
        // it, with z flattened to 0 after reparenting.
        var pos = drgon.GetComponent<RectTransform>().anchoredPosition;
        drgon.transform.SetParent(parent);
        drgon.transform.localScale = Vector3.one;
        drgon.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, pos.y, 0);
    }

    public void GenerateDrgon(Transform parent, string Path,string name)
    {
        // The prefab path is built as drgonPrefab/Path/name, so callers choose the exact character
        // instead of a random one.
        var drgon = Resources.Load<GameObject>("drgonPrefab/" + Path + "/" + name);
        drgon = GameObject.Instantiate(drgon);
        drgon.name = "drgon";
        var pos = drgon.GetComponent<RectTransform>().anchoredPosition;
        drgon.transform.SetParent(parent);
        drgon.transform.localScale = Vector3.one;
        drgon.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, pos.y, 0);
    }

    

    private static GameObject shopPrefab = null;
    /// <summary>
    /// The three shop helpers differ only in the prefab they load. Each call adds a fresh page
    /// named shop, so several can share a canvas and the name.
    /// </summary>
    public void ShowShopPage(Transform canvas)
    {
        if(canvas!=null)
        {
            if(shopPrefab==null)
            {
                shopPrefab = Resources.Load<GameObject>("UIPrefab/UI_shop");
            }
            var shopPage = GameObject.Instantiate(shopPrefab);
            shopPage.name = "shop";
            shopPage.SetActive(true);
            shopPage.transform.SetParent(canvas);
            shopPage.transform.localScale = Vector3.one;
            shopPage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            shopPage.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            shopPage.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    private static GameObject redPrefab = null;
    public void ShowRedShopPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (redPrefab == null)
            {
                redPrefab = Resources.Load<GameObject>("UIPrefab/UI_Redcar");
            }
            var shopPage = GameObject.Instantiate(redPrefab);
            shopPage.name = "shop";
            shopPage.SetActive(true);
            shopPage.transform.SetParent(canvas);
            shopPage.transform.localScale = Vector3.one;
            shopPage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            shopPage.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            shopPage.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    private static GameObject greenPrefab = null;
    public void ShowGreenShopPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (greenPrefab == null)
            {
                greenPrefab = Resources.Load<GameObject>("UIPrefab/UI_Greencar");
            }
            var shopPage = GameObject.Instantiate(greenPrefab);
            shopPage.name = "shop";
            shopPage.SetActive(true);
            shopPage.transform.SetParent(canvas);
            shopPage.transform.localScale = Vector3.one;
            shopPage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            shopPage.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            shopPage.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    private static GameObject singleCoinPrefab = null;
    public Transform showSingleCoin(Vector3 pos,Transform canvas)
    {
        if(singleCoinPrefab==null)
        {
            singleCoinPrefab=Resources.Load<GameObject>("UIPrefab/singleCoin");
        }
        var clone = GameObject.Instantiate(singleCoinPrefab);
        clone.name = "coin";
        clone.SetActive(true);
        clone.transform.SetParent(canvas);
        clone.transform.localScale = Vector3.one;
        // The position is given in world space. Afterwards only the z of anchoredPosition3D is
        // zeroed, so x and y stay where pos put them.
        clone.transform.position = pos;
        var temeppos = clone.transform.GetComponent<RectTransform>().anchoredPosition;
        clone.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(temeppos.x, temeppos.y, 0);

        // A new coin is made on every call, and the caller receives its transform to animate or
        // destroy.
        return clone.transform;

    }

    private static GameObject difficultyPrefab = null;
    /// <summary>
    /// Unlike the other pages, canvas isn't checked for null, and the page isn't given an anchored
    /// position before being stretched with zero offsets.
    /// </summary>
    public Transform showDifficultyPage(Transform canvas)
    {
        if (difficultyPrefab == null)
        {
            difficultyPrefab = Resources.Load<GameObject>("UIPrefab/UI_diffculty");
        }
        var page = GameObject.Instantiate(difficultyPrefab);
        page.name = "photopage";
        page.SetActive(true);
        page.transform.SetParent(canvas);
        page.transform.localScale = Vector3.one;
        page.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        page.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        return page.transform;


    }
}
