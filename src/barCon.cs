/*
 * Sets a progress bar for the game type named by its parent object: the fill is the saved star
 * total over 30, so 15 gives 0.5. RefreshfillAmount repeats the same read.
 */
using UnityEngine;
using UnityEngine.UI;
public class barCon : MonoBehaviour
{
    void Start()
    {
        var completeNum = PlayerPrefs.GetInt(transform.parent.name + "_" + GameData.Instance.difficultyLevel + "_completeNum");
        transform.Find("main").GetComponent<Image>().fillAmount = completeNum / 30f;
    }
    public void RefreshfillAmount()
    {
        var completeNum = PlayerPrefs.GetInt(transform.parent.name + "_" + GameData.Instance.difficultyLevel + "_completeNum");
        transform.Find("main").GetComponent<Image>().fillAmount = completeNum / 30f;
    }
}
