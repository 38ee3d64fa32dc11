using UnityEngine;

public class DeviceManager : MonoBehaviour {

	private CheckDeviceOrientation chck;
	// Use this for initialization
	void Awake () 
	{
		chck = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CheckDeviceOrientation>();
	}


	/// <summary>
	/// The message text is ignored; any call re-checks orientation.
	/// </summary>
	public void DeviceRotated(string theMessage)
	{
		chck.ChangeOrientation();
	}
}
