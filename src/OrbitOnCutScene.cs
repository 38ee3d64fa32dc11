/*
 * Each physics step orbits this object one degree around the vertical axis through the object
 * named Tamino, which it looks up by name every step.
 */
using UnityEngine;

public class OrbitOnCutScene : MonoBehaviour {

	void FixedUpdate()
	{
		transform.RotateAround(GameObject.Find("Tamino").transform.position, Vector3.up, 1);
	}
}
