using UnityEngine;
using System.Collections;
using System.IO;
using System;

/// <summary>
/// Klasa zajmujaca sie polaczeniem aplikacji z social mediami takimi jak Facebook i Twitter
/// </summary>
public class SocialsWrapperScript: MonoBehaviour { 

	private static SocialsWrapperScript gInstance;

	[SerializeField]
	private string _twitterKey;
	[SerializeField]
	private string _twitterSecret;

	private IFacebook _facebookFacade;
	private ITwitter _twitterFacade;
	private IEnumerator _screenCoroutine;
	private bool _isProcessing;
	private static string _imageName = "flute.png";

	public delegate void ScreenshotHandler();
	public ScreenshotHandler OnScreenshotSucceed = () => {};
	public ScreenshotHandler OnScreenshotTimeout = () => {};

	[Tooltip("Ile czasu bedziemy czekac na zapis screena. Jesli screen nie bedzie gotowy to nie przeniesiemy go do camera roll")]
	[SerializeField]
	private float _saveScreenshotWaitTime = 5.0f; 
	
	[SerializeField]
	private string _message = "testowa wiadomosc doczepiana do kazdego wpisu na facebooka";
	[SerializeField]
	private string _url = "http://studio.example";

	public static SocialsWrapperScript Instance {
		get {
			return gInstance;
		}
	}

	void Awake() {
		if(gInstance == null) {
			gInstance = this;
			_facebookFacade = new EditorImpl();
			_twitterFacade = new EditorImpl();
			#if UNITY_IOS
				#if !UNITY_EDITOR
				    _facebookFacade = new iOSFacebookImpl();
				    _twitterFacade = new iOSTwitterImpl();
				#endif
			#endif
			_facebookFacade.Init();
			_twitterFacade.Init(_twitterKey, _twitterSecret);
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	public void MakeScreenshot() {
		if(_screenCoroutine != null) {
			StopCoroutine(_screenCoroutine);
		}
		_screenCoroutine = ScreenCoroutine();
		StartCoroutine(_screenCoroutine);
	}

	private IEnumerator ScreenCoroutine() {
		if(File.Exists(GetScreenshotPath())) {
			File.Delete(GetScreenshotPath());
		}
		Application.CaptureScreenshot (_imageName);
		var time = 0.0f;
		var fileExists = false;
		while(time < _saveScreenshotWaitTime && !fileExists) {
			if(File.Exists(GetScreenshotPath())) {
				fileExists = true;
			}
			yield return null;
			time += Time.deltaTime;
		}
		if(fileExists) {
			OnScreenshotSucceed();
		} else {
			OnScreenshotTimeout();
		}
	}
	/// <summary>
	/// Posts the message.
	/// </summary>
	public void PostMessage() {
		var filePath = GetScreenshotPath();
		if(File.Exists(filePath)) {
		}
		_facebookFacade.PostMessage(_message, GetScreenshotPath(), _url);
	}
	/// <summary>
	/// Tweets the message.
	/// </summary>
	public void TweetMessage() {
		var filePath = GetScreenshotPath();
		if(File.Exists(filePath)) {
		}
		_twitterFacade.PostMessage(_message, GetScreenshotPath());
	}

	public void SaveToAlbum() {
		var filePath = GetScreenshotPath();
		if(File.Exists(filePath)) {
		}
	}

	public string GetScreenshotPath() {
		return Application.persistentDataPath+"/"+_imageName;
	}

	public void ShareScreenshot()
	{
		if (!_isProcessing) {
			StartCoroutine (ShareCoroutine ());
		}
	}

	public IEnumerator ShareCoroutine()
	{
		_isProcessing = true;
		yield return new WaitForEndOfFrame();
		// Create the Texture2D from the screen data			
		Texture2D screenTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply ();
		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		// Save the image into persistent data path
		string destination = Path.Combine (Application.persistentDataPath, System.DateTime.Now.ToString ("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes (destination, dataToSave);

		if(!Application.isEditor)
		{	
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), _message);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Magic Flute by Mozart game");
			intentObject.Call<AndroidJavaObject>("setType", "image/png");

			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
		
		_isProcessing = false;
	}
}
