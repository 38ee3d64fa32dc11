/*
 * In Awake, calls Verify on this object's pb_Object and on every descendant that has one.
 */
using UnityEngine;

public class RebuildMeshOnWake : MonoBehaviour {
	void Awake() {
		ReconstructMeshRecursive (transform);
	}
	void ReconstructMeshRecursive(Transform t) {
		if (t.GetComponent<pb_Object> ()) {
			t.GetComponent<pb_Object> ().Verify ();
		}
		foreach (Transform child in t) {
			ReconstructMeshRecursive (child);
		}
	}
}
