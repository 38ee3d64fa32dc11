/*
 * Rotates the camera around the world origin with a two-finger drag, and eases it back to its
 * starting pose once all touches lift.
 */
using UnityEngine;

public class CamOrbit : MonoBehaviour
{
	Quaternion rot;
	Vector3 pos;
	float dragSpeed = 25.0f;
	float rotateSpeed = 8.0f;

    void Awake()
    {
        rot = GetComponent<Transform>().rotation;
        pos = GetComponent<Transform>().position;
    }
    
	void Update()
	{
		Orbit ();
    }

	void Orbit()
	{
		if (Input.touchCount == 2 && !PublicStatics.drag) {
			Touch touch1 = Input.GetTouch(0);
			Vector2 touch1PrevPos = touch1.position - touch1.deltaPosition;
			Vector2 posDifference = touch1PrevPos-touch1.position;
			
			// Only the first touch drives rotation: a 40-pixel rightward move gives
			// posDifference.x of -40, turning 40 × 25/400 = 2.5 degrees.
			transform.RotateAround(Vector3.zero, transform.up, -posDifference.x * (dragSpeed/400.0f));
			transform.RotateAround(Vector3.zero, transform.right, posDifference.y * (dragSpeed/400.0f));
		} else if (Input.touchCount == 0 && transform.rotation != rot) {
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * rotateSpeed); 
			transform.position = Vector3.Slerp(transform.position, pos, Time.deltaTime * rotateSpeed);
		}
	}
}
