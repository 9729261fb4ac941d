/*
 * Runs a drag-and-match round: title pictures load from Image/gameType/gamelevel/, and the names
 * of chooseTrans's children form a pool. Random names are drawn from this pool one at a time onto
 * the draggable card. Dropping the card within 1 unit of the slot with that name fills the slot
 * and draws again; any other drop sends the card back. An empty pool ends the round, may flag a
 * star, and loads level select after 7 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GenerateGame : MonoBehaviour
{
    public Transform titleTrans;
    public Transform chooseTrans;
    public Transform dragTrans;
    public Transform drgonTrans;
    private Transform targetTrans;
    GameObject boxPrefab;
    private string targetTexpath = "Image/colors/level1/";
    /// <summary>
    /// Names of slots still to fill; each correct drop removes one, and an empty list ends the
    /// round.
    /// </summary>
    private List<string> allbox = new List<string>();
    // Start is called before the first frame update
    void Start()
    {
        targetTexpath = "Image/" + GameData.Instance.gameType + "/" + GameData.Instance.gamelevel + "/";
        // LoadTitleTex must run first because it fills allbox; with an empty pool, GenerateDragBox
        // would end the round at once.
        LoadTitleTex();
        GenerateDragBox();
        dragTrans.GetComponent<UGUIDrag>().OnEndDragAction += OnEndDragTex;
        dragTrans.GetComponent<UGUIDrag>().OnPrevBeginDragAction += BeginDrag;
    }
    private void BeginDrag(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        drgonTrans.GetComponent<Bones2D.Armature>().animator.CrossFade("wait", 0.01f);
    }
    private void OnEndDragTex(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Only the slot named after the current card counts: a drop 0.6 units from it matches,
        // while a drop on any other slot is a miss.
        if (Vector3.Distance(drag.transform.position, targetTrans.position) < 1f)
        {
            // Dragging stays off until the next card's turn-in tween completes.
            drag.GetComponent<UGUIDrag>().enabled = false;
            if (boxPrefab==null)
            {
                boxPrefab = Resources.Load<GameObject>("Prefab/box");
            }
            AudioPlayer.Instance.PlaySound(GameData.Instance.GetRandomRightSound());
            UIManager.instance.ShowParticle3D(null, new Vector3(targetTrans.position.x, targetTrans.position.y, -2), "Particle/Prefab/Sparkleyellow");
            var cardbox = GameObject.Instantiate(boxPrefab);
            // SetParent keeps world position by default, so scale and anchored position are reset
            // afterwards to seat the box in the slot.
            cardbox.transform.SetParent(targetTrans);
            cardbox.transform.localScale = Vector3.one;
            cardbox.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            cardbox.transform.Find("main").GetComponent<Image>().sprite = drag.transform.Find("main").GetComponent<Image>().sprite;
            drgonTrans.GetComponent<Bones2D.Armature>().animator.CrossFade("happy", 0.01f);
            dragTrans.GetComponent<UGUIDrag>().BackPosition();
            GenerateDragBox();
        }
        else
        {
            AudioPlayer.Instance.PlayWrongButtonSound();
            drgonTrans.GetComponent<Bones2D.Armature>().animator.CrossFade("unhappy", 0.01f);
            dragTrans.GetComponent<UGUIDrag>().BackPosition();
        }
    }
    void LoadTitleTex()
    {
        foreach (Transform childTransform in titleTrans)
        {
            childTransform.Find("main").GetComponent<Image>().sprite = Resources.Load<Sprite>(targetTexpath + childTransform.name);
        }
        foreach (Transform childTransform in chooseTrans)
        {
            allbox.Add(childTransform.name);
        }
    }
    void GenerateDragBox()
    {
        if (allbox.Count==0)
        {
            Debug.Log("GameSucceed!!!");
            // The quit button stops responding, the level-up panel appears after 2 seconds, and
            // chooselevel loads after 7.
            GameObject.Find("Canvas/btn_quit").GetComponent<Button>().enabled = false;
            gameSucceed();
            dragTrans.gameObject.SetActive(false);
            UIManager.instance.ShowParticle3D(null, new Vector3(0, 0, -2), "Particle/Prefab/SparkleyellowFullScreen");
            ScheduleManager.Schedule(()=> 
            {
                UIManager.instance.ShowLevelUpInCanvas(GameObject.Find("Canvas").transform);
            },2f);
            ScheduleManager.Schedule(() =>
            {
                SceneManager.LoadScene("chooselevel");
            }, 7f);
            return;
        }
        // The int overload of Random.Range excludes the upper bound, so with 3 names left the
        // index is 0, 1 or 2.
        var targetIndex = Random.Range(0, allbox.Count);
        dragTrans.Find("main").GetComponent<Image>().sprite = Resources.Load<Sprite>(targetTexpath + allbox[targetIndex]);
        targetTrans = chooseTrans.Find(allbox[targetIndex]);
        allbox.Remove(allbox[targetIndex]);
        // The card starts edge-on, turned 90 degrees about Y, and turns face-on over 0.5 seconds.
        dragTrans.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 90, 0);
        dragTrans.GetComponent<RectTransform>().DORotateQuaternion(Quaternion.Euler(0, 0, 0), 0.5f).OnComplete(()=> 
        {
            dragTrans.GetComponent<UGUIDrag>().enabled = true;
        });
    }

    public void gameSucceed()
    {
        // A missing key reads as 0, so a first clear always flags a star, and once three stars are
        // stored the flag stays false. UI_chooseLevel reads showStar to award and save the star.
        if (PlayerPrefs.GetInt(GameData.Instance.gameType + "_" + GameData.Instance.difficultyLevel + "_" + GameData.Instance.gamelevel) < 3)
        {
            GameData.Instance.showStar = true;
        }
    }
}
