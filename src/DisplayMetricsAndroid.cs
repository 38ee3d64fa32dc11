using UnityEngine;

/// <summary>
/// The physical size of the device's screen, read once from Android's DisplayMetrics. On every other
/// platform (the editor included) it stays 0, which counts as a phone.
/// </summary>
public class DisplayMetricsAndroid
{
	/// <summary>
	/// Diagonal of the screen in inches.
	/// </summary>
	public static float ScreenSize { get; private set; }

	static DisplayMetricsAndroid()
	{
		// Early out if we're not on an Android device
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject metricsInstance = new AndroidJavaObject("android.util.DisplayMetrics");
		AndroidJavaObject activityInstance = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject windowManagerInstance = activityInstance.Call<AndroidJavaObject>("getWindowManager");
		AndroidJavaObject displayInstance = windowManagerInstance.Call<AndroidJavaObject>("getDefaultDisplay");
		displayInstance.Call("getMetrics", metricsInstance);

		// One inch in pixels (TypedValue.COMPLEX_UNIT_IN is 4), which is the metrics' xdpi.
		AndroidJavaClass typedValueClass = new AndroidJavaClass("android.util.TypedValue");
		float pixelsPerInch = typedValueClass.CallStatic<float>("applyDimension", 4, 1f, metricsInstance);

		ScreenSize = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / pixelsPerInch;
	}
}
