/*
 * About-us panel with contact buttons. The WeChat button appears only when the "wechat" switch is
 * on. Pressing it copies an account name and opens the bg1 overlay, which the close button hides
 * and the confirm button hides after calling GoWechat.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class UI_AboutUs : MonoBehaviour
{
    void Start()
    {
        var wechat = IapManager.instance.SwitchState("wechat");
        transform.Find("btn_wechat").gameObject.SetActive(wechat);
    }
    public void WeChatBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        IapManager.instance.CopyToClip("LorroFen-Game");
        transform.Find("bg1").gameObject.SetActive(true);
    }
    public void PhoneBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        var phoneNumber = "0000-00000000";
        // The number is turned into a tel: URL and handed to Application.OpenURL.
        Application.OpenURL("tel://" + phoneNumber);
    }
    public void MailBrnClick(Button button)
    {
        // Only plays the click sound.
        AudioPlayer.Instance.PlayUIButtonSound();
    }
    public void QuitBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }

    public void ConfirmBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        IapManager.instance.GoWechat();
        transform.Find("bg1").gameObject.SetActive(false);
    }
    public void CloseBgClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        transform.Find("bg1").gameObject.SetActive(false);
    }
}
