/*
 * Acts as a splash scene. It activates the GameManager's settings child long enough to refresh its
 * text, hides it again, checks purchases, waits two seconds and then loads "Start". When the scene
 * unloads, five named sounds are stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class UI_startAnimation : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// The settings object is switched on before RefreshText and switched off again after it.
		GameManager.instance.transform.Find ("GameSetting").gameObject.SetActive (true);
		GameSettingCon.instance.RefreshText ();
		GameSettingCon.instance.gameObject.SetActive (false);
		StartCoroutine (PlayAnimationVoice ());
		IapManager.instance.CheckIAP ();
	}
	IEnumerator PlayAnimationVoice(){
		yield return new WaitForSeconds (2);
		SceneManager.LoadScene ("Start");
	}
	void OnDestroy(){
		AudioPlayer.Instance.StopSound ("pass_ball1");
		AudioPlayer.Instance.StopSound ("pass_ball2");
		AudioPlayer.Instance.StopSound ("loading");
		AudioPlayer.Instance.StopSound ("girl_laugh");
		AudioPlayer.Instance.StopSound ("boy_laugh");
	}
}
