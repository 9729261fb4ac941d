/*
 * Shows the rest screen. Start reads the UI strings as JSON, sets the close button label, and
 * wires that button to open the shared settings panel in keep-eye mode. SetTime shows a number of
 * seconds as minutes and zero-padded seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
public class UI_relaxpage : MonoBehaviour {
	private JsonData UIjsondata;
	void Start(){
		UIjsondata=LanguageManager.instance.GetUILanguage ();
		// For Arabic, a 180 degree Y rotation flips the label horizontally. Any other language
		// resets the rotation.
		if (LanguageManager.instance.GetisArabic ()) {
			transform.Find ("btn_setting/txt_setting").GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0, 180, 0);
		} else {
			transform.Find ("btn_setting/txt_setting").GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0, 0, 0);
		}
		transform.Find ("btn_setting/txt_setting").GetComponent<Text> ().font = LanguageManager.instance.GetFont ();
		transform.Find ("btn_setting/txt_setting").GetComponent<Text> ().text = UIjsondata ["Close Now"].ToString();
		transform.Find ("btn_setting").GetComponent<Button> ().onClick.AddListener (delegate() { 
			AudioPlayer.Instance.PlayUIButtonSound ();
			GameSettingCon.instance.gameObject.transform.SetParent (GameObject.Find ("Canvas").transform);
			GameSettingCon.instance.gameObject.transform.localScale = new Vector3 (1, 1, 1);
			GameSettingCon.instance.GetComponent<RectTransform> ().offsetMax = Vector2.zero;
			GameSettingCon.instance.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
			GameSettingCon.instance.KeepEyeSetting ();
			GameSettingCon.instance.gameObject.SetActive (true); 
		});
	}
	public void SetTime(float time){
		transform.Find ("bg_time/txt_time").GetComponent<Text> ().text=TransformTimeStyle(time);
	}
	/// <summary>
	/// The value is cut to whole seconds before dividing. For example, 125.7 becomes 125, which
	/// gives minute 2 and sec 5, and the zero padding produces "2:05".
	/// </summary>
	private string TransformTimeStyle(float timef){
		int minute=(int)timef/60;
		int sec=(int)timef%60;
		if (sec < 10) {
			return minute + ":0" + sec;
		} else {
			return minute + ":" + sec;
		}
	}
}
