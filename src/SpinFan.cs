/*
 * Spins the object about its local z axis by a fixed random step each frame, so its speed depends
 * on frame rate.
 */
using UnityEngine;

public class SpinFan : MonoBehaviour {
    private Transform _transform;
    private Vector3 _rotationVector;
	
    void Start () {
        _transform = transform;
        // Random.value lies in [0, 1], so each step is 0 to 5 degrees.
        float rotationSpeed = Random.value * 5;
        _rotationVector = new Vector3(0, 0, rotationSpeed);
        _transform.Rotate(_rotationVector);
	}
	
	// Update is called once per frame
	void Update () {
        _transform.Rotate(_rotationVector);
	}
}
