/*
 * Lets the player pick a difficulty. Start localizes the title and the four toggle labels. Each
 * checked toggle writes its object name into GameData.difficultyLevel, which UI_Start later uses
 * in its progress keys. Closing the page refreshes the start screen's bars. On the first close it
 * also marks the first run as done and animates the panel into the settings button before
 * destroying it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class UI_choosediffculty : MonoBehaviour {
	// Use this for initialization
	void Start () {
		transform.Find ("bg/Text").GetComponent<Text> ().text = LanguageManager.instance.GetTargetStr ("select");
		transform.Find ("bg/beginner/Label").GetComponent<Text> ().text = LanguageManager.instance.GetTargetStr ("beginner");
		transform.Find ("bg/novlce/Label").GetComponent<Text> ().text = LanguageManager.instance.GetTargetStr ("novice");
		transform.Find ("bg/skilled/Label").GetComponent<Text> ().text = LanguageManager.instance.GetTargetStr ("skilled");
		transform.Find ("bg/expert/Label").GetComponent<Text> ().text = LanguageManager.instance.GetTargetStr ("expert");

		transform.Find ("bg/Text").GetComponent<Text> ().font = LanguageManager.instance.GetFont ();
		transform.Find ("bg/beginner/Label").GetComponent<Text> ().font = LanguageManager.instance.GetFont ();
		transform.Find ("bg/novlce/Label").GetComponent<Text> ().font = LanguageManager.instance.GetFont ();
		transform.Find ("bg/skilled/Label").GetComponent<Text> ().font = LanguageManager.instance.GetFont ();
		transform.Find ("bg/expert/Label").GetComponent<Text> ().font = LanguageManager.instance.GetFont ();
	}
	public void OnToggleChanged(Toggle toggle){
		// Only the toggle being checked writes its name, so a toggle that is turning off does not
		// overwrite the choice. The stored value is the object name, for example "novlce", not the
		// localized label.
		if (toggle.isOn) {
			GameData.Instance.difficultyLevel = toggle.name;
		}
	}
	public void QuitBtnclick(Button button){
		AudioPlayer.Instance.PlayUIButtonSound ();
		GameObject.Find ("Canvas").GetComponent<UI_Start> ().RefreshAmount ();
		// On the first close, "firstgame" is set to 1 and the panel shrinks toward the settings
		// button over one second. The object is destroyed only when the move completes. Later
		// closes destroy it at once.
		if (PlayerPrefs.GetInt ("firstgame") != 1) {
			PlayerPrefs.SetInt ("firstgame", 1);
			transform.Find ("bg").DOScale (0.01f, 1);
			transform.Find ("bg").DOMove (GameObject.Find ("Canvas/btn_setting").transform.position, 1).OnComplete (() => {
				Destroy (gameObject);
			});
		} else {
			Destroy (gameObject);
		}
	}
}
