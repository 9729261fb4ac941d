/*
 * Relays native ad callbacks to the game as C# events. The callbacks arrive by this object's name
 * once Awake registers it with AdAdapter on iOS or Android. Like PluginManager, it keeps a single
 * persistent instance and destroys duplicates. Reward callbacks pass listeners the Transform the
 * game stored in currentTrans.
 */
using UnityEngine;

public class PluginManagerAD : MonoBehaviour {


	static PluginManagerAD m_instance;

	public static PluginManagerAD Instance {
		get {
			if (m_instance == null) {
				GameObject go = new GameObject ("[PluginManagerAD]");
				return go.AddComponent<PluginManagerAD> ();
			}
			return m_instance;
		}
	}

	#region AD

	public event System.Action<Transform> OnAdVideoRewardEvent;
	public event System.Action<Transform> OnAdIntersitialRewardEvent;
	/// <summary>
	/// Handed to the reward listeners and then cleared, so a stored Transform goes out with at most
	/// one reward. If no listener is attached it is kept for the next reward.
	/// </summary>
	public Transform currentTrans;



	public event System.Action OnAdVideoReadyEvent;
	public event System.Action OnAdIntersitialReadyEvent;
	public event System.Action OnAdVideoCloseEvent;
	public event System.Action OnAdIntersitialCloseEvent;



    void Awake() {
		if (m_instance) {
			Destroy (gameObject);
		} else {
			m_instance = this;
			DontDestroyOnLoad (gameObject);
			Debug.Log ("this.gameObject.name: " + gameObject.name);
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				AdAdapter.getInstance ().setGameObjectName (gameObject.name);
			}
		}
	}

	void Start () {
		// RequestADs runs at once and then every 30 seconds for as long as this object exists.
		InvokeRepeating ("RequestADs", 0f, 30f);
		HideBanner ();
	}

	void Update () {
	
	}



	void RequestADs() {
	}




	public void RequestRewardBasedVideo() {
	
	}

	public void ShowBanner() {
	
	}



	public void HideBanner () {

	}

	/// <summary>
	/// The message is only logged. Listeners receive currentTrans, which is null if nothing was
	/// stored.
	/// </summary>
	void OnAdVideoReward(string message) {
		Debug.Log ("OnAdVideoReward.message: " + message);
		if (OnAdVideoRewardEvent != null) {
			Debug.Log("OnAdVideoReward.OnAdVideoRewardEvent: " + OnAdVideoRewardEvent);
			OnAdVideoRewardEvent (currentTrans);
			currentTrans = null;
		}
	}


	void OnAdIntersitialReward(string message) {
		Debug.Log ("OnAdIntersitialReward.message: " + message);
		if (OnAdIntersitialRewardEvent != null) {
			Debug.Log("OnAdVideoReward.OnAdIntersitialRewardEvent: " + OnAdIntersitialRewardEvent);
			OnAdIntersitialRewardEvent (currentTrans);
			currentTrans = null;
		}
	}



	void OnAdVideoReady(string message) {
		Debug.Log ("OnAdVideoReady.message: " + message);
		if (OnAdVideoReadyEvent != null) {
			OnAdVideoReadyEvent ();
		}
	}

	void OnAdIntersitialReady(string message) {
		Debug.Log ("OnAdIntersitialReady.message: " + message);
		if (OnAdIntersitialReadyEvent != null) {
			OnAdIntersitialReadyEvent ();
		}
	}


	void OnAdVideoClose(string message){
		Debug.Log ("OnAdVideoClose.message: " + message);
		if (OnAdVideoCloseEvent != null) {
			OnAdVideoCloseEvent ();
		}
	}


	void OnAdIntersitialClose(string message){
		Debug.Log ("OnAdIntersitialClose.message: " + message);
		if (OnAdIntersitialCloseEvent != null) {
			OnAdIntersitialCloseEvent ();
		}
	}





	#endregion

}
