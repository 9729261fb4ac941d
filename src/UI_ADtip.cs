/*
 * Ad notice panel whose quit button plays the click sound and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_ADtip : MonoBehaviour
{

    void Start()
    {
        
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }
}
