/*
 * Reward-ad prompt: both buttons play the click sound and destroy it. The ad button first asks for
 * a "free" reward ad, which is skipped if none is ready.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardAD : MonoBehaviour
{
    void Start()
    {
        
    }
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }
    public void ADBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showRewardAd();
        Destroy(this.gameObject);
    }
    private void OnDestroy()
    {

    }
}
