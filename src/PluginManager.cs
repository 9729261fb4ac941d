/*
 * Keeps one persistent MonoBehaviour through which the native store, permission, toast and icon-ad
 * plugins reach the game. Each plugin wrapper is created on first use and given this GameObject's
 * name, so the native side can call the string-argument methods here by name. Those methods read
 * the JSON payload where needed and raise it again as C# events or as the permission callback.
 * Awake loads the ad-removal flag from PlayerPrefs, and the flag is written back only when set to
 * true. isIap stays true from the start of a product request until one second after it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PluginManager : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs key where 1 marks ads as removed. Awake reads it with a default of 0, so a
	/// missing key means ads are not removed.
	/// </summary>
	private string keyForAdRemovedByIAP = "IsAdRemovedByIAP";
	private bool m_isAdRemovedByIAP;

	public static bool netAvailable {
		get {
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}

	public static bool isWifi {
		get {
			return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public bool IsAdRemovedByIAP {
		get {
			return m_isAdRemovedByIAP;
		}
		// Only true is stored, and it is saved at once. Assigning false is ignored, so once ads
		// are removed the flag stays set in memory and across launches.
		set {
			if (value) {
				m_isAdRemovedByIAP = value;
				PlayerPrefs.SetInt (keyForAdRemovedByIAP, 1);
				PlayerPrefs.Save();
			}
		}
	}

	private ShareControllerScript m_sharePlugin;

	public ShareControllerScript sharePlugin {
		get {
			if (m_sharePlugin == null) {
				m_sharePlugin = new ShareControllerScript ();
				m_sharePlugin.SetGameObjectNameForShare (gameObject.name);
			}
			return m_sharePlugin;
		}
	}

	static PluginManager m_instance;


	/// <summary>
	/// AddComponent runs Awake on the new object immediately, and Awake registers it as m_instance.
	/// So the component returned on first access is the same one that later calls get.
	/// </summary>
	public static PluginManager Instance {
		get {
			if (m_instance == null) {
				GameObject go = new GameObject ("[PluginManager]");
				return go.AddComponent<PluginManager> ();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// A duplicate, for example one that comes from reloading a scene that contains this component,
	/// destroys itself. This way only the first instance receives native callbacks.
	/// </summary>
	void Awake() {
		if (m_instance) {
			Destroy (gameObject);
		} else {
			m_instance = this;
			DontDestroyOnLoad (gameObject);

			m_isAdRemovedByIAP = PlayerPrefs.GetInt (keyForAdRemovedByIAP, 0)>0;

			if (!IsAdRemovedByIAP) {
				StartCoroutine("CheckIfBannerCanShow");
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				AnalyAdapter.getInstance ().setGameObjectName (gameObject.name);
			}
		}
	}

	/// <summary>
	/// Polls once a second while the scene with build index 0 is active, and ends when another
	/// scene is active.
	/// </summary>
	IEnumerator CheckIfBannerCanShow() {
		if (IsAdRemovedByIAP) {
			yield return null;
		}
		while (SceneManager.GetActiveScene ().buildIndex == 0) {
			yield return new WaitForSeconds (1f);
		}
	}

	#region IAP 

	public event System.Action<string /* product_id */,string /* product_price */> OnIAPInfoGetedEvent;

	public event System.Action<string[]> OnRestoreQuerySuccessEvent;
	public event System.Action<string> OnRestoreSuccessEvent;
	public event System.Action<string> OnRestoreCancelledEvent;
	public event System.Action<string> OnRestoreFailedEvent;

	public event System.Action<string> OnPurchaseCancelledEvent;
	public event System.Action<string> OnPurchaseSuccessEvent;
	public event System.Action<string> OnPurchaseFailedEvent;

	public event System.Action OnNoRestoreEvent;

	public event System.Action OnStartIapEvent;
	public event System.Action OnEndIapEvent;
	public event System.Action OnProductsNotReadyEvent;

	bool m_isIap;
	public bool isIap {
		get {
			return m_isIap;
		}
	}

	IAPScript m_iapPlugin;
	public IAPScript iapPlugin {
		get {
			if(m_iapPlugin == null) {
				m_iapPlugin = new IAPScript ();
				m_iapPlugin.SetGameObjectNameForIAP (gameObject.name);
			}
			return m_iapPlugin;
		}
	}
		/// <summary>
		/// The payload is a JSON object with product_id and product_price, and both are passed to
		/// listeners as strings.
		/// </summary>
		void OnIAPInfoGeted(string message) {
			Debug.Log ("OnIAPInfoGeted.message: " + message);
			var N = JSON.Parse (message).AsObject;
			string product_id = N["product_id"];
			string price = N["product_price"];

			if (OnIAPInfoGetedEvent != null) {
				OnIAPInfoGetedEvent (product_id, price);
			}
	}


		void OnPurchaseSuccess(string message) {
			var N = JSON.Parse (message).AsObject;
			string pid = N["product_id"];
			Debug.Log ("OnPurchaseSuccess: " + pid);
			Debug.Log("OnPurchaseSuccessEvent: " + OnPurchaseSuccessEvent);
			if (OnPurchaseSuccessEvent != null) {
				OnPurchaseSuccessEvent (pid);
			}
		}

		void OnPurchaseFailed(string message) {
			var N = JSON.Parse (message).AsObject;
			string pid = N["product_id"];
			if (OnPurchaseFailedEvent != null) {
				OnPurchaseFailedEvent (pid);
			}
		}


		void OnPurchaseCancelled(string message) {
				var N = JSON.Parse (message).AsObject;
				string pid = N["product_id"];
				if (OnPurchaseCancelledEvent != null) {
					OnPurchaseCancelledEvent (pid);
				}
		}


		void OnRestoreFailed(string message) {
			var N = JSON.Parse (message).AsObject;
			string pid = N["product_id"];
			if (OnRestoreFailedEvent != null) {
				OnRestoreFailedEvent (pid);
			}
		}


		/// <summary>
		/// A null or empty message is relayed as a null array. Otherwise the product_ids array is
		/// copied element by element, so {"product_ids":["a","b"]} gives a two-element array.
		/// </summary>
		void OnRestoreQuerySuccess(string message) {
			if (string.IsNullOrEmpty (message)) {
				if (OnRestoreQuerySuccessEvent != null) {
					OnRestoreQuerySuccessEvent (null);
				}
			} else {
				var productsName = JSON.Parse (message).AsObject ["product_ids"].AsArray;
				string[] products = new string[productsName.Count];
				for (int i = 0; i < productsName.Count; i++) {
					products [i] = productsName [i];
				}
				if (OnRestoreQuerySuccessEvent != null) {
					OnRestoreQuerySuccessEvent (products);
				}
			}
		}

		void OnRestoreSuccess(string message) {
			var N = JSON.Parse (message).AsObject;
			string pid = N["product_id"];

			if (OnRestoreSuccessEvent != null) {
				OnRestoreSuccessEvent (pid);
			}
		}


		void OnRestoreCancelled(string message) {
			var N = JSON.Parse (message).AsObject;
			string pid = N["product_id"];
			if (OnRestoreCancelledEvent != null) {
				OnRestoreCancelledEvent (pid);
			}
		}


		void OnNoRestore(string message) {
			if (OnNoRestoreEvent != null) {
				OnNoRestoreEvent ();
			}
		}


		void OnProductRequestBegin(string message) {
			if (OnStartIapEvent != null) {
				OnStartIapEvent ();
			}
			// Cancelling a pending StopIap keeps a delayed clear left over from an earlier request
			// from resetting isIap while this request runs.
			CancelInvoke ("StopIap");
			m_isIap = true;
		}


		void OnProductRequestEnd(string message) {
			if (OnEndIapEvent != null) {
				OnEndIapEvent ();
			}
			// isIap is cleared one second later instead of here. A new begin within that second
			// cancels the clear, so back-to-back requests keep the flag true the whole time.
			Invoke ("StopIap", 1); 
		}

		void StopIap() {
			m_isIap = false;
		}

		void OnProductsNotReady(string message) {
			if (OnProductsNotReadyEvent != null) {
				OnProductsNotReadyEvent ();
			}
		}

    #endregion

    #region ANDROID PERMISSIOM

		/// <summary>
		/// A plain delegate field, not an event: assigning it replaces the previous handler.
		/// Whoever requests permission sets it just before calling RequestPermission.
		/// </summary>
		public System.Action<bool> OnPermissionAction;
			
		RuntimePermissionScript m_permissiom;
		public RuntimePermissionScript permissiom {
			get {
				if (m_permissiom == null) {
					m_permissiom = new RuntimePermissionScript ();
						Debug.Log ("permissiom: " + gameObject.name);
						m_permissiom.setGameObjectName (gameObject.name);
				}
				return m_permissiom;
			}
		}

		public void RequestPermission() {
			// Request code 100 and the flag value go to the plugin unchanged. The request code
			// comes back to the granted and denied callbacks, but they ignore it and report only
			// true or false.
			permissiom.requestRuntimePermissions (100, 8388608L);
		}

		void onPermissionGranted(string requestCode) {
			if (OnPermissionAction != null) {
				OnPermissionAction (true);
			}
		}

		void onPermissionDenied(string requestCode) {
			if (OnPermissionAction != null) {
				OnPermissionAction (false);
			}
		}

	#endregion

	public void QuitGame() {
		// 退出游戏
		AndroidHelper.getObj ().Call ("quitGame");
	}

	#region AND
	public event System.Action OnRateusSuccedEvent;
	public void OnRateusSucced() {
		if (OnRateusSuccedEvent != null) {
			OnRateusSuccedEvent ();
		}
	}
	#endregion

	/// <summary>
	/// On other platforms, the editor included, the message is dropped without any output.
	/// </summary>
	public void ShowHint(string msg) {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			InternalAdapter.getInstance().makeToast(msg);
		}
	}

		/// <summary>
		/// Screen rectangle of the native icon ad: x 220, y 40, width 150, height 150.
		/// </summary>
		Rect rect = new Rect(220, 40, 150, 150);
		bool showIconAd = true;

	public void ShowNativeIconAd() {
		// The scheduled action checks showIconAd every time it runs. Calling
		// ShowNativeIconAd(false) therefore stops later showings without removing the schedule.
		ScheduleManager.Schedule (() => {
			if(showIconAd)
				ADManager.instance.ShowNativeIconAD (rect);
		}, 0f, true, 30f);
	}

	public void ShowNativeIconAd(bool show) {
		if (show) {
			showIconAd = true;
			ADManager.instance.ShowNativeIconAD (rect);
		} else {
			showIconAd = false;
			ADManager.instance.HideNativeIconAD ();
		}
	}
}
