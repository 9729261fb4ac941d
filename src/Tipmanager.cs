/*
 * Shows one animated hint marker, loaded from a Resources prefab, that either slides between two
 * points or bobs in place and then destroys itself. Every public method shares one static marker.
 * A new request made while a marker is alive stops that marker's tweens, moves it and restarts the
 * animation, so no second marker is created. The prefab is loaded on the first request and cached
 * in a static field. Callers reach the methods through a singleton component that is created on
 * first access.
 */
using DG.Tweening;
using UnityEngine;

public class Tipmanager : MonoBehaviour {
    private static Tipmanager _instance;

    /// <summary>
    /// The component is created on a new GameObject the first time it is accessed, so it exists
    /// even if none was placed in the scene. Unity's overloaded null check also makes it recreate
    /// the component after the old one has been destroyed.
    /// </summary>
    public static Tipmanager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("Tipmanager").AddComponent<Tipmanager>();
            }
            return _instance;
        }
    }
    private static GameObject tipPrefab;

    private string PrefabPath = "UIPrefab/tip";

    /// <summary>
    /// This is the one live marker shared by every Show method. Once destroyed it compares equal to
    /// null, so the next call instantiates a fresh copy.
    /// </summary>
    private static GameObject tip;

    public void ShowMoveTip(Vector3 beginPos,Vector3 EndPos)
    {
        if (tipPrefab==null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);
        }

        if (tip == null)
        {
            tip = Instantiate(tipPrefab);
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.localScale = Vector3.one;
            // The default Restart loop type plays the slide twice, snapping back to the start
            // between passes, for 3 seconds in total. The callback then destroys whatever marker
            // the static field holds at that moment.
            tip.transform.DOMove(EndPos, 1.5f).SetLoops(2).OnComplete(() =>
            {
                Destroy(tip);
            });
        }
        else
        {
            // DOKill without completing does not fire the old OnComplete, so the earlier animation
            // cannot destroy the marker being reused here.
            tip.transform.DOKill();
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.DOMove(EndPos, 1.5f).SetLoops(2).OnComplete(() =>
            {
                Destroy(tip);
            });
        }

    }

    public void ShowMoveTipOnce(Vector3 beginPos, Vector3 EndPos)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);
        }

        if (tip == null)
        {
            tip = Instantiate(tipPrefab);
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.localScale = Vector3.one;
            // One loop gives a single 1.5-second slide before the marker is removed.
            tip.transform.DOMove(EndPos, 1.5f).SetLoops(1).OnComplete(() =>
            {
                Destroy(tip);
            });
        }
        else
        {
            tip.transform.DOKill();
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.DOMove(EndPos, 1.5f).SetLoops(1).OnComplete(() =>
            {
                Destroy(tip);
            });
        }

    }

    public void ShowClickTip(Vector3 beginPos)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);
        }

        if (tip == null)
        {
            tip = Instantiate(tipPrefab);
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.localScale = Vector3.one;
            // With Yoyo and 4 loops the marker rises 0.5, falls, rises and falls again over 4
            // seconds, so it ends back at its start position when destroyed.
            tip.transform.DOMoveY(beginPos.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
            {
                Destroy(tip);
            });
        }
        else
        {
            tip.transform.DOKill();
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tip.transform.DOMoveY(beginPos.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
            {
                Destroy(tip);
            });
        }

    }

    public void ShowClickTip(Vector3 beginPos,Vector3 offset)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);
        }

        if (tip == null)
        {
            tip = Instantiate(tipPrefab);
            // The offset shifts the start position, and the marker bobs 0.5 above that start.
            tip.transform.position = new Vector3(beginPos.x + offset.x , beginPos.y + offset.y, 0);
            tip.transform.localScale = Vector3.one;
            tip.transform.DOMoveY(beginPos.y + offset.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
            {
                Destroy(tip);
            });
        }
        else
        {
            tip.transform.DOKill();
            tip.transform.position = new Vector3(beginPos.x + offset.x, beginPos.y + offset.y, 0);
            tip.transform.DOMoveY(beginPos.y + offset.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
            {
                Destroy(tip);
            });
        }

    }

    public void ShowClickTipUI(Vector3 beginPos,Transform trans = null)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);
        }

        if (tip == null)
        {
            tip = Instantiate(tipPrefab);
            if (trans != null)
            {
                tip.transform.SetParent(trans);
            }        
            // The position is set in world space after the optional parenting, with z set to 10.
            // The scale of 78 is a local scale relative to that parent.
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 10);
            tip.transform.localScale = new Vector3(78,78,78);
            tip.transform.DOMoveY(beginPos.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
            {
                Destroy(tip);
            });
        }
        else
        {
            tip.transform.DOKill();
            if (trans!=null)
            {
                tip.transform.SetParent(trans);
            }     
            tip.transform.position = new Vector3(beginPos.x, beginPos.y, 10);
            tip.transform.localScale = new Vector3(78,78,78);
            tip.transform.DOMoveY(beginPos.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
            {
                Destroy(tip);
            });
        }

    }
}
