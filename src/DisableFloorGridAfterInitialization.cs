/*
 * Deactivates its own GameObject as soon as it wakes.
 */
using UnityEngine;

public class DisableFloorGridAfterInitialization : MonoBehaviour {

	private GameObject floor;
	
	void Awake () 
	{
		floor = this.gameObject;
		floor.SetActive(false);
	}
}
