/*
 * Keeps this object's BoxCollider enabled only while the parent PlayerControllerScript reports
 * IsActive false, and toggles it only when the state differs.
 */
using UnityEngine;

public class DisableColliderOnMovement : MonoBehaviour {
	private BoxCollider box;
	private PlayerControllerScript player;
	
	void Awake () 
	{
		box = this.GetComponent<BoxCollider>();
		box.enabled = true;
		player = this.GetComponentInParent<PlayerControllerScript>();
	}

	void Update () 
	{
		if(player.IsActive && box.enabled)
		{
			box.enabled = false;
		}
		else if(!player.IsActive && !box.enabled)
		{
			box.enabled = true;
		}
	}
}
