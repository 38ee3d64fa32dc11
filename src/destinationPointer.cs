/*
 * Shows a marker effect at a tapped point. The static SetPoint stores the point and raises a flag,
 * and the instance's next FixedUpdate either moves there and plays the animation or, for a door,
 * triggers the door pulse. Static fields pass the request between the two, and Play is cleared 0.6
 * seconds after the time SetPoint stamped.
 */
using UnityEngine;

public class destinationPointer : MonoBehaviour {

    private static bool _activateGoPoint = false;
    private Animator destinationPointFx;
    private static Vector3 _point;
    private static float[] _startAnimationTime = new float[2];
    private static int currentAnimation = 0;

    [SerializeField]
    private Animator ExitDoorPulse;
    private static bool _clickOnDoor = false;

    void Start() {
        destinationPointFx = transform.GetComponentInChildren<Animator>();
    }

    void FixedUpdate() {
        if(_activateGoPoint) {
            if(!_clickOnDoor) {
                transform.position = _point;
                destinationPointFx.SetBool("Play", true);

                _activateGoPoint = false;
            }
            else {
                _activateGoPoint = false;
                if(ExitDoorPulse != null) {
                    ExitDoorPulse.SetTrigger("Click");
                }
            }
        }

        // This runs on every FixedUpdate, so once 0.6 s have passed since SetPoint, Play is set
        // false again each step.
        if (_startAnimationTime[currentAnimation] + 0.6f < Time.time) {
            destinationPointFx.SetBool("Play", false);
        }

    }

    public static void SetPoint(Vector3 point, bool _isDoor) {
        _activateGoPoint = true;
        _clickOnDoor = _isDoor;
        // Lifted 0.02 so the effect sits just above the surface.
        point.y += 0.02f;
        _point = point;

        _startAnimationTime[0] = Time.time;
    }

}
