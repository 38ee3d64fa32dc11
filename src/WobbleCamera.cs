using UnityEngine;

public class WobbleCamera : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Sways along X with a period of about 7.85 s (2π / 0.8) and a step of at most 0.005 units
        // per frame, so the drift depends on frame rate.
        transform.position += Vector3.right * Mathf.Sin(Time.time*0.8f) * 0.005f;
	}
}
