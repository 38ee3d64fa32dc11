/*
 * Keeps this child object under a player and moves it forward with the player's speed while
 * steering is possible. Its trigger locks LockerCube platforms when the player steps onto them and
 * unlocks them on exit. The serialized controller must be assigned, because Update reads it every
 * frame.
 */
using UnityEngine;
using Apex.Steering;

public class adjustRotation : MonoBehaviour {
    
    [SerializeField]
    private PlayerControllerScript _controller;
    private Transform _myTransform;
    private Transform _parenttransform;
    bool _isPlayer = false;
    private CapsuleCollider _cCollider;
	
	private float HeightWhileMoving = 2.500f;
	private float HeightWhileStanding = 1.0f;
	private float ZOffsetWhileMoving = 0.9f;

    void Update()
    {

        if (_controller.CanSteer)
        { 
            // The forward offset is half the squared speed, capped at 0.9. Speed 1 gives 0.5;
            // speed 2 gives 4 / 2 = 2, which is clamped to 0.9.
            float zPos = _controller.GetComponent<SteerableUnitComponent>().actualVelocity.sqrMagnitude / 2f;
            zPos = Mathf.Clamp(zPos, 0f, ZOffsetWhileMoving);
            
	            transform.localPosition = new Vector3(0, -1f , zPos);
        }
        else
        {
            transform.localPosition = new Vector3(0, -1f , 0);
        }
    }

    void OnTriggerEnter(Collider other)
    {

        // Boxes tagged NotWalkable that are both unMovable and CantMoveNeverAndEver are ignored
        // before any locking check.
        if (other.GetComponent<Collider>().tag == "NotWalkable" && other.gameObject.GetComponent<swipeBox>() != null && other.gameObject.GetComponent<swipeBox>().unMovable && other.gameObject.GetComponent<swipeBox>().CantMoveNeverAndEver) 
            return;
        // Only platforms that carry both swipeBox and LockerCube are locked, and never while the
        // player is climbing. OnTriggerExit mirrors this with UnLockWithPlayerCheck.
        if (!_controller.IsClimbing && other.GetComponent<Collider>().tag == "Platform" && other.gameObject.GetComponent<swipeBox>() != null && other.gameObject.GetComponent<LockerCube>() != null)
        {
            other.gameObject.GetComponent<LockerCube>().TimeLock();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!_controller.IsClimbing && other.GetComponent<Collider>().tag == "Platform" && other.gameObject.GetComponent<swipeBox>() != null && other.gameObject.GetComponent<LockerCube>() != null)
        {
            other.gameObject.GetComponent<LockerCube>().UnLockWithPlayerCheck();
        }
    }
}
