/*
 * Unlock-by-rating button. It is shown only when the "showMarket" switch is on and the "Evalute"
 * pref is not 1. A successful rating hides it and saves the pref.
 */
using UnityEngine;
using UnityEngine.UI;

public class unlockEvalute : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The handler below is subscribed even if this hides the object.
        gameObject.SetActive(IapManager.instance.SwitchState("showMarket"));
        PluginManager.Instance.OnRateusSuccedEvent+=RateSucceed;
        if (PlayerPrefs.GetInt("Evalute") == 1)
        {
            gameObject.SetActive(false);
        }
    }
    public void EvaluteBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AnalyAdapter.getInstance().rateus();
    }
    void RateSucceed()
    {
        gameObject.SetActive(false);
        // Saving 1 keeps the button hidden on later starts through the check in Start.
        PlayerPrefs.SetInt("Evalute", 1);
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }
    void OnDestroy()
    {
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }
}
