/*
 * Sets a level button's locked or unlocked look from saved star counts stored in PlayerPrefs under
 * "gameType_difficulty_levelName". A level with stars shows that many filled stars. Level 1 is
 * always open, and any other level opens when the previous number has at least one star.
 */
using UnityEngine;
using UnityEngine.UI;

public class starCon : MonoBehaviour
{
    void Start()
    {

        // GetInt gives 0 for a missing key, so unplayed levels fall into the else branch.
        int starCount = PlayerPrefs.GetInt(GameData.Instance.gameType + "_" + GameData.Instance.difficultyLevel + "_" + transform.name);
        if (starCount > 0)
        {
            for (int i = 0; i < starCount; i++)
            {
                // Star children are numbered from 1, for example 2 stars light "allstar/1/main"
                // and "allstar/2/main".
                transform.Find("allstar/" + (i + 1).ToString() + "/main").gameObject.SetActive(true);
            }
            GetComponent<Button>().enabled = true;
            transform.Find("lock").gameObject.SetActive(false);
            transform.Find("allstar").gameObject.SetActive(true);
        }
        else
        {
            // The object's name must be an integer here, for example "3" checks the key ending in
            // "_2".
            int currentNum = int.Parse(transform.name);
            if (currentNum > 1)
            {
                currentNum--;
                if (PlayerPrefs.GetInt(GameData.Instance.gameType + "_" + GameData.Instance.difficultyLevel + "_" + currentNum.ToString()) > 0)
                {
                    transform.Find("lock").gameObject.SetActive(false);
                    transform.Find("allstar").gameObject.SetActive(true);
                    transform.GetComponent<Button>().enabled = true;
                }

                else
                {
                    transform.Find("lock").gameObject.SetActive(true);
                    transform.Find("allstar").gameObject.SetActive(false);
                    GetComponent<Button>().enabled = false;
                }

            }
            else
            {
                transform.Find("lock").gameObject.SetActive(false);
                transform.Find("allstar").gameObject.SetActive(true);
                GetComponent<Button>().enabled = true;
            }

        }

    }
}
