/*
 * Shows a rate-this-app dialog, natively on iOS through the _RateMe plugin or as an Android
 * AlertDialog, and keeps a session count and an opt-out flag in PlayerPrefs. Sessions are counted
 * in Awake and on each resume from pause. After a level load or a resume outside level 0, the
 * dialog appears when the count is a multiple of showEachSessions and no flag blocks it. Android
 * button presses store a code that Update passes to RateMeCallback: 0 opens the store page, 1
 * hides the dialog for this run, and 2 stops it for good.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class RateMeScript : MonoBehaviour {
	[SerializeField]
	private bool _isAmazon;

    public string title = "title";
    public string body = "message body";
    public string cancelLabel = "cancel";
    public string askLaterLabel = "ask later";
    public string rateMeLabel = "rate me!";
    public string appId = "app_id";
    public int showEachSessions = 3;
    private string _sessionsKey = "numberOfSessions";
    private string _showPopupKey = "rateMePopupToShow";
    private int _sessionNumbers;
    /// <summary>
    /// Only cleared for the current run; it is never saved, so "ask later" lets the dialog return
    /// after a restart.
    /// </summary>
    private bool _showPopup = true;
    /// <summary>
    /// False once the saved opt-out flag is set; Awake reads the flag and both the rate and cancel
    /// choices set it.
    /// </summary>
    private bool _globalPopup = true;

	/// <summary>
	/// Pending Android button code; -1 means nothing is waiting. It is static because the Java
	/// listener proxies have no reference to this instance.
	/// </summary>
	private static int _AndroidCallback = -1;

	public bool ShowPopup {
		// With showEachSessions = 3, sessions 3, 6 and 9 pass and 4 does not. A showEachSessions
		// of 0 makes the modulo throw DivideByZeroException.
		get { return _sessionNumbers % showEachSessions == 0 && _showPopup; }
	}

	public int SessionNumber {
		get { return _sessionNumbers;}
		set { _sessionNumbers = value; PlayerPrefs.SetInt(_sessionsKey, _sessionNumbers);}
	}

	[DllImport("__Internal", EntryPoint="_RateMe")]
	private static extern void _RateMe(string title, string body, string cancelLabel, string firstLabel, string secondLabel);

	public void Awake () {
		DontDestroyOnLoad(this);
		// GetInt returns 0 when the key is missing, so the first launch becomes session 1 after
		// the increment below.
		_sessionNumbers = PlayerPrefs.GetInt(_sessionsKey);
		// Incrementing through the property also writes the new count to PlayerPrefs.
		++SessionNumber;
		if(PlayerPrefs.HasKey(_showPopupKey) && PlayerPrefs.GetInt(_showPopupKey) != 0) {
			_globalPopup = false;
		}
	}

	public void Update() {
		// Button codes are handled here, not inside onClick, and the code is reset to -1 so each
		// press is handled once.
		if(_AndroidCallback != -1) {
			RateMeCallback(_AndroidCallback);
			_AndroidCallback = -1;
		}
	}

	private void OnApplicationPause (bool pauseStatus) {
		// A false pauseStatus means the app is resuming, which counts as a new session.
		if(!pauseStatus) {
			++SessionNumber;
			if(Application.loadedLevel != 0 && _globalPopup && ShowPopup) {
				RateMe();
			}
		}
	}

	private void OnLevelWasLoaded (int i) {
		if(Application.loadedLevel != 0 && _globalPopup && ShowPopup) {
			RateMe();
		}
	}

	public void RateMe () {
		if(!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer) {
			_RateMe(title, body, rateMeLabel, askLaterLabel, cancelLabel);
		} else if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				AndroidJavaObject alertDialogBuilder = new AndroidJavaObject("android/app/AlertDialog$Builder", currentActivity);
				alertDialogBuilder.Call<AndroidJavaObject>("setTitle", title);
				alertDialogBuilder.Call<AndroidJavaObject>("setMessage", body);
				alertDialogBuilder.Call<AndroidJavaObject>("setPositiveButton", rateMeLabel, new PositiveButtonListner());
				alertDialogBuilder.Call<AndroidJavaObject>("setNeutralButton", askLaterLabel, new NeutralButtonListner());
				alertDialogBuilder.Call<AndroidJavaObject>("setNegativeButton", cancelLabel, new NegativeButtonListner());
				AndroidJavaObject alertDialog = alertDialogBuilder.Call<AndroidJavaObject>("create", new object[] {});
				alertDialog.Call("show");
			}));
		} else {
			Debug.Log("This is ont an iOS platform");
		}
	}

	private class PositiveButtonListner : AndroidJavaProxy {
		public PositiveButtonListner () : base ("android.content.DialogInterface$OnClickListener") {}
		public void onClick (AndroidJavaObject dialog, int value) {
			_AndroidCallback = 0;
		}
	}

	private class NeutralButtonListner : AndroidJavaProxy {
		public NeutralButtonListner () : base ("android.content.DialogInterface$OnClickListener") {}
		public void onClick (AndroidJavaObject dialog, int value) {
			_AndroidCallback = 1;
		}
	}

	private class NegativeButtonListner : AndroidJavaProxy {
		public NegativeButtonListner () : base ("android.content.DialogInterface$OnClickListener") {}
		public void onClick (AndroidJavaObject dialog, int value) {
			_AndroidCallback = 2;
		}
	}

	/// <summary>
	/// Parses the code as an int, so non-numeric text makes int.Parse throw FormatException.
	/// </summary>
	private void RateMeCallback (string callbackValue) {
		int value = int.Parse(callbackValue);
		RateMeCallback(value);
	}

	private void RateMeCallback (int callbackValue) {
		switch(callbackValue) {
		case 0:
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				// The store URL depends on whether the OS string contains "6".
				if(SystemInfo.operatingSystem.Contains("6")) {
					Application.OpenURL(string.Format("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}", appId));
				} else {
					Application.OpenURL(string.Format("itms-apps://itunes.apple.com/app/id{0}", appId));
				}
			} else {
				if(_isAmazon) {
					Application.OpenURL(string.Format("amzn://apps/android?p={0}", appId));
				} else {
					Application.OpenURL(string.Format("market://details?id={0}", appId));
				}
			}
			// Saving the flag keeps the dialog away in later launches as well as for the rest of
			// this run.
			PlayerPrefs.SetInt(_showPopupKey, 1);
			_globalPopup = false;
			_showPopup = false;
		break;
		case 1:
			_showPopup = false;
		break;
		// Cancel blocks the dialog just like rating does, but opens no store page.
		case 2:
			PlayerPrefs.SetInt(_showPopupKey, 1);
			_globalPopup = false;
			_showPopup = false;
		break;
		default:
		break;
		}
	}
}
