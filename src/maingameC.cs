/*
 * Builds the play area: Start loads the game prefab for the saved difficulty. GenerateGame then
 * puts one copy under the "main" child, with a random background and the matching music track.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class maingameC : MonoBehaviour
{
    GameObject gamePrefab;
    void Start()
    {
        // The strings must match the saved difficulty exactly, including the "novlce" spelling;
        // any other value leaves gamePrefab null and Instantiate throws.
        switch (GameData.Instance.difficultyLevel)
        {
            case "beginner":
                gamePrefab = Resources.Load<GameObject>("Prefab/maingame/game_beginner");
                break;
            case "novlce":
                gamePrefab = Resources.Load<GameObject>("Prefab/maingame/game_novlce");
                break;
            case "skilled":
                gamePrefab = Resources.Load<GameObject>("Prefab/maingame/game_skilled");
                break;
            case "expert":
                gamePrefab = Resources.Load<GameObject>("Prefab/maingame/game_expert");
                break;
        }
        GenerateGame();
    }
    void Update()
    {
        
    }
    public void QuitbtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Shows the "categorypage" interstitial before returning to level select.
        ADManager.instance.showInterstital("categorypage");
        SceneManager.LoadScene("chooselevel");
    }
    public void GenerateGame()
    {
        var game = GameObject.Instantiate(gamePrefab);
        // SetParent keeps world position, so scale and anchored position are reset afterwards to
        // fit the copy into main.
        game.transform.SetParent(transform.Find("main"));
        game.transform.localScale = Vector3.one;
        game.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        // Random.Range with ints excludes 4, so ran is 1, 2 or 3. Each value picks bg1 to bg3 and
        // the bgm_game track of the same number, which leaves default unreachable.
        var ran = Random.Range(1, 4);
        game.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Game/bg" + ran);
        switch (ran)
        {
            case 1:AudioPlayer.Instance.PlayBgMusic("bgm_game1");break;
            case 2: AudioPlayer.Instance.PlayBgMusic("bgm_game2"); break;
            case 3: AudioPlayer.Instance.PlayBgMusic("bgm_game3"); break;
            default:
                break;
        }
    }
}
