/*
 * Runs the main menu. Start shows the banner and native icon ads, localizes every label, starts
 * the menu music, opens the difficulty page on the first run, and subscribes to purchase and ad
 * reward events. OnDestroy removes the same three subscriptions. Choices are passed to later
 * scenes through the GameData singleton: gameType comes from the clicked button's name and is read
 * together with difficultyLevel. The difficulty page calls RefreshAmount when it closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class UI_Start : MonoBehaviour {
	private ParentalGate parentalgate;
	/// <summary>
	/// Each direct child must carry a LockCon component, because PurchaseSuccess calls RefreshLock
	/// on every child without a null check.
	/// </summary>
	public Transform AllLockTrans;
	// Use this for initialization
	void Start () {
        ADManager.instance.Showbanner();
        PluginManager.Instance.ShowNativeIconAd();
        ChangeSign ();
		AudioPlayer.Instance.PlayBgMusic ("bgm_ui");
		GameData.Instance.isShowEvalute ();
		// A missing "firstgame" key reads as 0, so a fresh install opens the difficulty page. The
		// page itself sets the key to 1 when it closes.
		if (PlayerPrefs.GetInt ("firstgame") != 1) {
			UIManager.instance.showDifficultyPage (transform);
		}
        // These handlers live on singletons that outlive this scene. OnDestroy must remove each
        // one, or later events would call into a destroyed menu.
        PluginManager.Instance.OnPurchaseSuccessEvent += PurchaseSuccess;

        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnlock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnlock;
    }
	/// <summary>
	/// The purchase id is ignored, so every lock is refreshed on any successful purchase.
	/// </summary>
	private void PurchaseSuccess(string iapid){
		foreach (Transform childTr in AllLockTrans) {
			childTr.GetComponent<LockCon> ().RefreshLock ();
		}
	}
	public void ChangeSign(){
		transform.Find ("btn_evalute/txt_evalute").GetComponent<Text> ().text = LanguageManager.instance.GetTargetStr ("Rate Us");
		transform.Find ("btn_evalute/txt_evalute").GetComponent<Text> ().font = LanguageManager.instance.GetFont ();
		// The logo sprite path is built from the language name, for example "Image/logo/logo_"
		// plus the name. SetNativeSize then resizes the image to the loaded sprite.
		transform.Find ("sign").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Image/logo/logo_" + LanguageManager.instance.GetLanguageName ());
		transform.Find ("sign").GetComponent<Image> ().SetNativeSize ();
		transform.Find ("numbers/txt").GetComponent<Text>().text=LanguageManager.instance.GetTargetStr("numbers");
		transform.Find ("shapes/txt").GetComponent<Text>().text=LanguageManager.instance.GetTargetStr("shapes ");
		transform.Find ("colors/txt").GetComponent<Text>().text=LanguageManager.instance.GetTargetStr("colors");
		transform.Find ("positions/txt").GetComponent<Text>().text=LanguageManager.instance.GetTargetStr("position");
		transform.Find ("fractions/txt").GetComponent<Text>().text=LanguageManager.instance.GetTargetStr("fraction");
		transform.Find ("lines/txt").GetComponent<Text>().text=LanguageManager.instance.GetTargetStr("line");
		transform.Find ("patterns/txt").GetComponent<Text>().text=LanguageManager.instance.GetTargetStr("pattern");
		transform.Find ("comparings/txt").GetComponent<Text>().text=LanguageManager.instance.GetTargetStr("comparing");
		transform.Find ("logic/txt").GetComponent<Text>().text=LanguageManager.instance.GetTargetStr("logic");

		transform.Find ("numbers/txt").GetComponent<Text>().font=LanguageManager.instance.GetFont();
		transform.Find ("shapes/txt").GetComponent<Text>().font=LanguageManager.instance.GetFont();
		transform.Find ("colors/txt").GetComponent<Text>().font=LanguageManager.instance.GetFont();
		transform.Find ("positions/txt").GetComponent<Text>().font=LanguageManager.instance.GetFont();
		transform.Find ("fractions/txt").GetComponent<Text>().font=LanguageManager.instance.GetFont();
		transform.Find ("lines/txt").GetComponent<Text>().font=LanguageManager.instance.GetFont();
		transform.Find ("patterns/txt").GetComponent<Text>().font=LanguageManager.instance.GetFont();
		transform.Find ("comparings/txt").GetComponent<Text>().font=LanguageManager.instance.GetFont();
		transform.Find ("logic/txt").GetComponent<Text>().font=LanguageManager.instance.GetFont();
	}
	public void ParentBtnClick(Button button){
		AudioPlayer.Instance.PlayUIButtonSound ();
		// The shared settings panel is moved under the Canvas with unit scale and zero offsets.
		// This makes its rect match its anchors, and normalSetting is applied before the panel is
		// shown.
		GameSettingCon.instance.gameObject.transform.SetParent (GameObject.Find ("Canvas").transform);
		GameSettingCon.instance.gameObject.transform.localScale = new Vector3 (1, 1, 1);
		GameSettingCon.instance.GetComponent<RectTransform> ().offsetMax = Vector2.zero;
		GameSettingCon.instance.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
		GameSettingCon.instance.normalSetting ();
		GameSettingCon.instance.gameObject.SetActive (true);
	}
	public void EvaluteBtnClick(Button button){
		AudioPlayer.Instance.PlayUIButtonSound ();
		AnalyAdapter.getInstance ().rateus ();
	}
	void OnParentArgee(){

		OpenWebPage.instance.OpenEvaluationAppstore ();
		parentalgate.onParentAgree-=OnParentArgee;
		parentalgate.onParentNotAgree-=OnParentNotArgee;
		Destroy (parentalgate.gameObject);
	}
	void OnParentNotArgee(){
		parentalgate.onParentAgree-=OnParentArgee;
		parentalgate.onParentNotAgree-=OnParentNotArgee;
		Destroy (parentalgate.gameObject);
	}
	public void gameBtnClick(Button button){
		AudioPlayer.Instance.PlayUIButtonSound ();
		GameData.Instance.gameType = button.name;
		// The key joins the game type, difficulty and level 1, for example "numbers" and
		// "beginner" give "numbers_beginner_1". A positive stored value opens the level chooser.
		// Otherwise the player starts level "1" directly in the main game.
		if (PlayerPrefs.GetInt (GameData.Instance.gameType + "_" + GameData.Instance.difficultyLevel+"_1") > 0) {
			SceneManager.LoadScene ("chooselevel");
		} else {
			GameData.Instance.gamelevel = "1";
			SceneManager.LoadScene ("maingame");
		}
	}
	public void DifficultyBtnClick(Button button){
		AudioPlayer.Instance.PlayUIButtonSound ();
		// The difficulty page is reopened with the toggle whose object name equals the saved
		// difficulty already checked. This step is skipped while no difficulty is set.
		Transform difficultyTr=UIManager.instance.showDifficultyPage (transform);
		if (GameData.Instance.difficultyLevel != string.Empty) {
			difficultyTr.Find ("bg/"+GameData.Instance.difficultyLevel).GetComponent<Toggle> ().isOn = true;
		}
	}
	/// <summary>
	/// Only direct children that have a "bar" child are refreshed. Any child without one is
	/// skipped.
	/// </summary>
	public void RefreshAmount(){
		foreach (Transform childTr in transform) {
			if (childTr.Find ("bar") != null) {
				childTr.Find ("bar").GetComponent<barCon> ().RefreshfillAmount ();
			}
		}
	}
	void OnDestroy(){
        PluginManager.Instance.OnPurchaseSuccessEvent -= PurchaseSuccess;

        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnlock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnlock;
    }
	/// <summary>
	/// Hides the transform passed in by an ad reward event. A null transform is ignored.
	/// </summary>
	public void SetUnlock(Transform chooseTrans){
		if (chooseTrans != null) {
			chooseTrans.gameObject.SetActive (false);
		}
	}
}
