/*
 * Covers paid content and hides itself, in Start and in RefreshLock, once the full version or the
 * item named by currentType is bought. A click stores this transform and currentType in shared
 * objects. It then opens one of three shop panels, or a hint, depending on two SwitchState flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LockCon : MonoBehaviour
{
    public GameData.iapType currentType;
    void Start()
    {
        // The enum member's name, from ToString, serves as the product id.
        if (IapManager.instance.isBuyItem("IAPID_FULLVERSION") || IapManager.instance.isBuyItem(currentType.ToString()))
        {
            gameObject.SetActive(false);
        }
        GetComponent<Button>().onClick.AddListener(()=> 
        {
            PluginManagerAD.Instance.currentTrans = transform;
            var payEstimate = IapManager.instance.SwitchState("pay_estimate");
            var incentiveAd = IapManager.instance.SwitchState("incentive_ad_2");
            GameData.Instance.currentIapType = currentType;
            // Both flags on opens shop 1, only incentive_ad_2 opens shop 2, only pay_estimate
            // opens shop 3, and neither shows a hint.
            if (payEstimate && incentiveAd)
            {
                LorroFenUIManager.instance.ShowShop1(GameObject.Find("Canvas").transform);
            }
            else if (!payEstimate && incentiveAd)
            {
                LorroFenUIManager.instance.ShowShop2(GameObject.Find("Canvas").transform);
            }
            else if (payEstimate && !incentiveAd)
            {
                LorroFenUIManager.instance.ShowShop3(GameObject.Find("Canvas").transform);
            }
            else if (!payEstimate && !incentiveAd)
            {
                PluginManager.Instance.ShowHint("即将开放，敬请期待");
            }
        });
    }

    public void RefreshLock()
    {
        if (IapManager.instance.isBuyItem("IAPID_FULLVERSION") || IapManager.instance.isBuyItem(currentType.ToString()))
        {
            gameObject.SetActive(false);
        }
    }
}
