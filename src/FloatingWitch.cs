/*
 * Bobs the object up and down by a sine of time, each instance at a random speed between 0.2 and
 * 1.5.
 */
using UnityEngine;

public class FloatingWitch : MonoBehaviour {

	private float floatSpeed;

	void Awake(){
		floatSpeed = Random.Range (0.2f, 1.5f);
	}

	void Update () {
		transform.position = new Vector3(transform.position.x, transform.position.y+(Mathf.Sin(Time.time * floatSpeed) * 0.02f), transform.position.z);
	}
}
