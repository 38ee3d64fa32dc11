/*
 * On Awake, requests 60 frames per second and clears PublicStatics.isRigid.
 */
using UnityEngine;

public class SixtyFps : MonoBehaviour {

	Touch touch;

	void Awake (){

		Application.targetFrameRate = 60;

		PublicStatics.isRigid = false;
	}



}
