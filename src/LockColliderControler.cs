/*
 * Each frame, enables the BoxCollider on the child named LockCollider only while the
 * PlayerControllerScript on this object reports IsActive. Start must find both components before
 * Update runs.
 */
using UnityEngine;

public class LockColliderControler : MonoBehaviour {

	private PlayerControllerScript _playerController;
	private BoxCollider _playerLockCollider;

	// Use this for initialization
	void Start () {
		_playerController = gameObject.GetComponent<PlayerControllerScript>();
		_playerLockCollider = transform.FindChild("LockCollider").GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		if(_playerController.IsActive) {
			_playerLockCollider.enabled = true;
		} else {
			_playerLockCollider.enabled = false;
		}
	}
}
