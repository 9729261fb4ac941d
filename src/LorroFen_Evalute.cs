/*
 * Evaluation page: Yes asks to rate, Quit closes it, and a successful rating saves the "Evalute"
 * pref before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class LorroFen_Evalute : MonoBehaviour {
    ParentalGate parentalGate;
	void Start () {
        // Subscribed in Start and removed in OnDestroy, so a closed page receives no more rating
        // callbacks.
        PluginManager.Instance.OnRateusSuccedEvent += RateSucceed;
    }
    public void YesBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AnalyAdapter.getInstance().rateus();
    }
    public void QuitBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }
    void RateSucceed()
    {
        PlayerPrefs.SetInt("Evalute", 1);
        Destroy(gameObject);
    }
    void OnDestroy()
    {
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }
}
