/*
 * Shows a rate-this-app prompt. Start localizes the message and the yes and no labels, the yes
 * button plays the click sound and opens a store page, and the quit button only removes the
 * prompt. Two handlers react to a parental gate's agree and not-agree events: each one detaches
 * both handlers and destroys the gate, and the agree path also opens the app store evaluation and
 * calls GameManager.SetisShowEvalute.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class UI_EvaluteCon : MonoBehaviour {
	private ParentalGate parentalGate;
	// Use this for initialization
	void Start () {
		// Each label gets its text and font from LanguageManager, so the prompt matches the
		// current language.
		transform.Find ("bg/txt_msg").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Evalute");
		transform.Find ("bg/txt_msg").GetComponent<Text>().font = LanguageManager.instance.GetFont();
		transform.Find ("bg/bg_yes/txt_yes").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("OK");
		transform.Find ("bg/bg_yes/txt_yes").GetComponent<Text>().font = LanguageManager.instance.GetFont();
		transform.Find ("bg/bg_no/txt_no").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("No");
		transform.Find ("bg/bg_no/txt_no").GetComponent<Text>().font = LanguageManager.instance.GetFont();
	}
	public void YesBtnClcik(Button button){
		AudioPlayer.Instance.PlayUIButtonSound ();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.kidsgame");
	}
	public void QuitBtnClcik(Button button){
		AudioPlayer.Instance.PlayUIButtonSound ();
		Destroy (gameObject);
	}
	/// <summary>
	/// Both handlers are removed before the gate is destroyed. After that, the gate's events no
	/// longer point at this object, which is destroyed right after.
	/// </summary>
	void OnParentAgree(){
		OpenWebPage.instance.OpenEvaluationAppstore ();
		GameManager.instance.SetisShowEvalute ();
		parentalGate.onParentAgree -= OnParentAgree;
		parentalGate.onParentNotAgree -= OnParentNotAgree;
		Destroy (parentalGate.gameObject);
		Destroy (gameObject);
	}
	void OnParentNotAgree(){
		parentalGate.onParentAgree -= OnParentAgree;
		parentalGate.onParentNotAgree -= OnParentNotAgree;
		Destroy (parentalGate.gameObject);
	}
	void OnDestroy(){
	}
}
