/*
 * Shop page that sells the full version or unlocks through a reward ad. Start fills and shows the
 * info text and subscribes to the purchase and ad reward events. A purchase goes through the
 * parental gate, and a purchase or ad reward closes the page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_normalshop : MonoBehaviour
{
    ParentalGate parentalGate;

    // Use this for initialization
    void Start()
    {
        // The text shows the price from ADManager for removing ads.
        transform.Find("main/txt_info").GetComponent<Text>().text = "付费" + ADManager.instance.GetNoAdAmount().ToString() + "元移除强制广告";

        if (IapManager.instance.isBuyFullversion())
        {
            transform.Find("buyImg").gameObject.SetActive(true);
        }

        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSucceed;

        // The info line is visible only when ads are removed and ShowAdTip also returns true;
        // otherwise it is hidden.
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
        // Both ad reward kinds close the page through SetUnLock; OnDestroy removes all three
        // handlers.
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;
    }
    /// <summary>
    /// The Transform passed with the reward event is not used.
    /// </summary>
    void SetUnLock(Transform Trans)
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
    public void BuyBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // When "pay_estimate" is off, a hint is shown and no parental gate opens.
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

        // The gate handlers are removed before the gate is destroyed, so neither fires again.
        IapManager.instance.BuyFullVersion();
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
        // Reports the purchase with the fixed value 12 for any product id.
        AnalyAdapter.getInstance().payProp(12, iapid, 1, 12);
        gameObject.SetActive(false);
        Destroy(gameObject);
    }


    void OnDestroy()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSucceed;
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
    }
    public void ADBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Reads currentTrans.name, so PluginManagerAD must already hold a transform here.
        Debug.Log(PluginManagerAD.Instance.currentTrans.name);
        ADManager.instance.showRewardAd("free");
    }
}
