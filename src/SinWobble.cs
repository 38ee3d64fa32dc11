/*
 * Sways the object sideways each frame by a small sine-based step.
 */
using UnityEngine;

public class SinWobble : MonoBehaviour {
	
	private void Update () {
		transform.position += Vector3.right 
			* Mathf.Sin(Time.timeSinceLevelLoad * 0.7f) 
				* 0.004f;
	}
}
