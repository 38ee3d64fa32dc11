using UnityEngine;

/// <summary>
/// Plays a haptic effect by its number (13 the cage door, 35 cage or snake, 59 a pickup, 73-78
/// the quake...). Callers never check Instance, so it is made on first use. The numbers name
/// effects of a haptics library the project does not hold: on Android each effect is a short pulse
/// of the system vibrator, elsewhere nothing happens.
/// </summary>
public class HapticsManager
{
	static HapticsManager _instance;

	public static HapticsManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new HapticsManager();
			return _instance;
		}
	}

	AndroidJavaObject _vibrator;

	public void Play(int effectId)
	{
		if (Application.platform != RuntimePlatform.Android)
			return;

		if (_vibrator == null)
		{
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			_vibrator = unity.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "vibrator");
		}
		_vibrator.Call("vibrate", 40L);
	}
}
