/*
 * Forwards a device-rotation message to the CheckDeviceOrientation component on the object tagged
 * MainCamera, which is found once in Awake.
 */
using UnityEngine;

public class DeviceManager : MonoBehaviour {

	private CheckDeviceOrientation orientationCheck;
	// Use this for initialization
	void Awake () 
	{
		orientationCheck = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CheckDeviceOrientation>();
	}


	public void DeviceRotated(string theMessage)
	{
		orientationCheck.ChangeOrientation();
	}
}
