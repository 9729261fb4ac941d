/*
 * Each Show method does nothing when given a null canvas; shop methods return null instead.
 * Otherwise it instantiates the cached prefab, activates it, parents it to the canvas and resets
 * its scale and RectTransform offsets. The Exchange, About, AD tip, unlock and evaluation pages
 * also get a fixed name and a zero anchored position. The shop pages are left unnamed and are
 * returned to the caller.
 */
using UnityEngine;

/// <summary>
/// Opens the Lorrofen pages. Each prefab is loaded from Resources once and cached in a static
/// field.
/// </summary>
public class LorroFenUIManager : MonoBehaviour {
    /// <summary>
    /// Created on first access; the instance itself holds no state, since every prefab cache is
    /// static.
    /// </summary>
    public static LorroFenUIManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LorroFenUIManager();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Null until the first matching Show call, then reused for every later page of that kind.
    /// </summary>
    static GameObject ExchangePrefab;
    static GameObject AboutPagePrefab;
    static GameObject ADshowPrefab;
    static GameObject unlockPrefab;

    static GameObject shop1Prefab;
    static GameObject shop2Prefab;
    static GameObject shop3Prefab;
    static GameObject EvaluteLorroFenPrefab;

    static LorroFenUIManager _instance;

    public void ShowExchangePage(Transform canvas)
    {
        if (canvas != null)
        {
            if (ExchangePrefab == null)
            {
                // A missing resource leaves the field null, so the next call tries the load again.
                ExchangePrefab = Resources.Load<GameObject>("Lorrofen/UI_Exchange");
            }
            GameObject page = GameObject.Instantiate(ExchangePrefab);
            // The fixed name lets other code find the page by path, such as "Canvas/UI_Exchange".
            page.name = "UI_Exchange";
            page.SetActive(true);
            // SetParent keeps the world transform by default, which is why scale, position and
            // offsets are reset after parenting.
            page.transform.SetParent(canvas);
            page.transform.localScale = Vector3.one;
            page.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            // Zero offsets make the page fill the canvas when the prefab's anchors are stretched.
            page.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            page.GetComponent<RectTransform>().offsetMin = Vector2.zero;
           
        }
    }

    public void ShowAboutPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (AboutPagePrefab == null)
            {
                // Loaded from the same "Lorrofen" folder as the other pages.
                AboutPagePrefab = Resources.Load<GameObject>("Lorrofen/UI_AboutUs");
            }
            GameObject page = GameObject.Instantiate(AboutPagePrefab);
            page.name = "AboutUs";
            page.SetActive(true);
            page.transform.SetParent(canvas);
            page.transform.localScale = Vector3.one;
            page.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            page.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            page.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    public void ShowADPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (ADshowPrefab == null)
            {
                ADshowPrefab = Resources.Load<GameObject>("Lorrofen/UI_ADtip");
            }
            GameObject page = GameObject.Instantiate(ADshowPrefab);
            page.name = "ADTip";
            page.SetActive(true);
            page.transform.SetParent(canvas);
            page.transform.localScale = Vector3.one;
            page.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            page.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            page.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }
    public void ShowUnlockPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (unlockPrefab == null)
            {
                // Loads the "evaluteUnlock" prefab, which the unlockEvalute component appears to
                // control by its name.
                unlockPrefab = Resources.Load<GameObject>("Lorrofen/evaluteUnlock");
            }
            GameObject page = GameObject.Instantiate(unlockPrefab);
            page.name = "evaluteUnlock";
            page.SetActive(true);
            page.transform.SetParent(canvas);
            page.transform.localScale = Vector3.one;
            page.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            page.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            page.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    public GameObject ShowShop1(Transform canvas)
    {
        if (canvas != null)
        {
            if (shop1Prefab == null)
            {
                shop1Prefab = Resources.Load<GameObject>("Lorrofen/UI_shop1");
            }
            // Unlike the other pages, the shop instance keeps the default clone name and its
            // anchored position is not reset.
            GameObject page = GameObject.Instantiate(shop1Prefab);
            page.SetActive(true);
            page.transform.SetParent(canvas);
            page.transform.localScale = Vector3.one;
            page.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            page.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            // Returned so the caller can keep or close the shop page; callers must handle the null
            // returned below.
            return page;
        }
        return null;
    }

    public GameObject ShowShop2(Transform canvas)
    {
        if (canvas != null)
        {
            if (shop2Prefab == null)
            {
                shop2Prefab = Resources.Load<GameObject>("Lorrofen/UI_shop2");
            }
            GameObject page = GameObject.Instantiate(shop2Prefab);
            page.SetActive(true);
            page.transform.SetParent(canvas);
            page.transform.localScale = Vector3.one;
            page.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            page.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return page;
        }
        return null;
    }

    public GameObject ShowShop3(Transform canvas)
    {
        if (canvas != null)
        {
            if (shop3Prefab == null)
            {
                shop3Prefab = Resources.Load<GameObject>("Lorrofen/UI_shop3");
            }
            GameObject page = GameObject.Instantiate(shop3Prefab);
            page.SetActive(true);
            page.transform.SetParent(canvas);
            page.transform.localScale = Vector3.one;
            page.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            page.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return page;
        }
        return null;
    }
    public void ShowLorroFenEvalute(Transform canvas)
    {
        if (canvas != null)
        {
            if (EvaluteLorroFenPrefab == null)
            {
                // GameData.isShowEvalute calls this with the "Canvas" transform.
                EvaluteLorroFenPrefab = Resources.Load<GameObject>("Lorrofen/UI_EvalutePage");
            }
            GameObject page = GameObject.Instantiate(EvaluteLorroFenPrefab);
            page.name = "Evalute";
            page.SetActive(true);
            page.transform.SetParent(canvas);
            page.transform.localScale = Vector3.one;
            page.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            page.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            page.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }
}
