/*
 * Switches the main camera between orthographic and perspective projection on each call.
 */
using UnityEngine;

public class switchCameraField : MonoBehaviour 
{
	public void switchCam()
	{
		if(Camera.main.orthographic)
		{
			Camera.main.orthographic = false;
		}
		else
		{
			Camera.main.orthographic = true;
		}
	}
}
