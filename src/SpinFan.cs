using UnityEngine;

public class SpinFan : MonoBehaviour {
    private Transform _this;
    private Vector3 _rotationVector;
	
    void Start () {
        _this = transform;
        // Each fan gets a random speed of 0 to 5 degrees per frame, so the spin speed depends on
        // frame rate.
        float rotationSpeed = Random.value * 5;
        _rotationVector = new Vector3(0, 0, rotationSpeed);
        _this.Rotate(_rotationVector);
	}
	
	// Update is called once per frame
	void Update () {
        _this.Rotate(_rotationVector);
	}
}
