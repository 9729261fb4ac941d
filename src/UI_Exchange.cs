using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Gift code panel. The text is sent as typed, with no trimming or empty check here.
/// </summary>
public class UI_Exchange : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void QuitBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }

    public void ConfirmBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        var code = transform.Find("InputField").GetComponent<InputField>().text;
        IapManager.instance.UseRedemptionCode(code);
    }
}
