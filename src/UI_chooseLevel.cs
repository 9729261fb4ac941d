/*
 * Level-select screen for the current gameType and difficulty. When GenerateGame has set showStar,
 * Start plays a chain of tweens: the star pulses, then flies into the next free star slot of the
 * played level. It then saves the new star count and total, wiggles and lights the medal if the
 * total reaches 30, and unlocks the following level. OnDestroy clears showStar, so the award plays
 * once per clear.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UI_chooseLevel : MonoBehaviour
{
    public Transform starTrans;
    void Start()
    {
        transform.Find("medal").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/chooseLevel/medal/" + GameData.Instance.gameType);
        var completeStr = GameData.Instance.gameType + "_" + GameData.Instance.difficultyLevel + "_completeNum";
        var completeNum = PlayerPrefs.GetInt(completeStr);
        // The medal is lit only when the saved total is exactly 30.
        if (completeNum==30)
        {
            transform.Find("medal").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }
        if (GameData.Instance.showStar)
        {
            starTrans.gameObject.SetActive(true);
            AudioPlayer.Instance.PlaySound("star");
            // The star scales to 0.8 and back over 2 seconds before it starts to move.
            starTrans.Find("star").GetComponent<RectTransform>().DOScale(0.8f, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(() => 
            {
                var currentStar = GameData.Instance.gameType + "_" + GameData.Instance.difficultyLevel + "_" + GameData.Instance.gamelevel;
                var starNum = PlayerPrefs.GetInt(currentStar);
                // With 1 star saved, the star flies to gamelevel/allstar/2/main and the pref
                // becomes 2.
                starTrans.Find("star").DOMove(transform.Find(GameData.Instance.gamelevel + "/allstar/" + (starNum + 1) + "/main").position, 1f);
                starTrans.Find("star").DOScale(0.01f, 1f).OnComplete(()=> 
                {
                    transform.Find(GameData.Instance.gamelevel + "/allstar/" + (starNum + 1) + "/main").gameObject.SetActive(true);
                    PlayerPrefs.SetInt(currentStar, starNum + 1);
                    completeNum++;
                    PlayerPrefs.SetInt(completeStr, completeNum);
                    if (completeNum==30)
                    {
                        // Four 0.5-second yoyo loops rock the medal 10 degrees for 2 seconds
                        // before it turns full white.
                        transform.Find("medal").GetComponent<RectTransform>().DORotateQuaternion(Quaternion.Euler(0, 0, 10), 0.5f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                        {
                            transform.Find("medal").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                        });
                    }
                    Destroy(starTrans.gameObject);
                    ShowNextlevel();
                });
            });
        }
    }
    void Update()
    {

    }
    public void LevelBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The button's name becomes gamelevel, so level buttons must be named with their number
        // for ShowNextlevel's int.Parse.
        GameData.Instance.gamelevel = button.name;
        ADManager.instance.showInterstital();
        SceneManager.LoadScene("maingame");
    }
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("categorypage");
        SceneManager.LoadScene("Start");
    }
    private void OnDestroy()
    {
        GameData.Instance.showStar = false;
    }
    private void ShowNextlevel()
    {
        // Level "4" unlocks "5"; level 10 and above unlock nothing, and a non-numeric name makes
        // int.Parse throw.
        var cNum = int.Parse(GameData.Instance.gamelevel);
        if (cNum<10)
        {
            cNum++;
            transform.Find(cNum + "/lock/lock").GetComponent<RectTransform>().DORotateQuaternion(Quaternion.Euler(0, 0, 20), 0.5f).SetLoops(4, LoopType.Yoyo).OnComplete(()=> 
            {
                AudioPlayer.Instance.PlaySound("unlock");
                transform.Find(cNum + "/lock").gameObject.SetActive(false);
                transform.Find(cNum + "/allstar").gameObject.SetActive(true);
                transform.Find(cNum.ToString()).GetComponent<Button>().enabled=true;
            });
        }
    }
}
