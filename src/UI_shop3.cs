/*
 * Shop page that sells either the full version or the single item for
 * GameData.Instance.currentIapType. Both buy buttons share one parental gate flow. btnType records
 * which button was pressed, and OnParentAgree reads it to choose between the two purchases.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class UI_shop3 : MonoBehaviour
{
    ParentalGate parentalGate;
    /// <summary>
    /// 1 means the full version and 2 the single item; it must be set before the gate opens.
    /// </summary>
    int btnType;

    // Use this for initialization
    void Start()
    {
        // The sprite file is named by the IAP id for the current type under "Image/shop/shop1/".
        transform.Find("single").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/shop/shop1/" + IapManager.instance.GetIAPID(GameData.Instance.currentIapType.ToString()));
        transform.Find("main/txt_info").GetComponent<Text>().text = "付费" + ADManager.instance.GetNoAdAmount().ToString() + "元移除强制广告";

        if (IapManager.instance.isBuyFullversion())
        {
            transform.Find("buyImg").gameObject.SetActive(true);
        }


        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSucceed;

        // The info line is visible only when ads are removed and ShowAdTip also returns true.
        if (ADManager.instance.AdRemoved())
        {
            if (ADManager.instance.ShowAdTip())
            {
                transform.Find("main/txt_info").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("main/txt_info").gameObject.SetActive(false);
            }
        }
        else
        {
            transform.Find("main/txt_info").gameObject.SetActive(false);
        }
    }
    public void BuyAllBtnClick(Button button)
    {
        // Set before the gate opens, so OnParentAgree can choose the product when the parent
        // agrees.
        btnType = 1;
        AudioPlayer.Instance.PlayUIButtonSound();
        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
            parentalGate.onParentAgree += OnParentAgree;
            parentalGate.onParentNotAgree += OnParentNotAgree;
        }
        else
        {
            PluginManager.Instance.ShowHint("该计费暂不可用");
        }
    }
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }
    void OnParentAgree()
    {
        // Any value other than 1 buys the single item for the current type.
        if (btnType == 1)
        {
            IapManager.instance.BuyFullVersion();
        }
        else
        {
            IapManager.instance.BuyItem(GameData.Instance.currentIapType.ToString());
        }
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
    void OnPurchaseSucceed(string iapid)
    {
        // Product id "1" is reported with the value 12; every other id is reported with 3.
        if (iapid == "1")
        {
            AnalyAdapter.getInstance().payProp(12, iapid, 1, 12);
        }
        else
        {
            AnalyAdapter.getInstance().payProp(3, iapid, 1, 3);
        }

        gameObject.SetActive(false);
        Destroy(gameObject);
    }


    void OnDestroy()
    {
        // Only the purchase event is subscribed, so only that one is removed here.
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSucceed;
    }
    public void BuySingleBtnClick(Button button)
    {
        btnType = 2;
        AudioPlayer.Instance.PlayUIButtonSound();
        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
            parentalGate.onParentAgree += OnParentAgree;
            parentalGate.onParentNotAgree += OnParentNotAgree;
        }
        else
        {
            PluginManager.Instance.ShowHint("该计费暂不可用");
        }
    }
}
