/*
 * Hides the bell object while the parent player controller is active and shows it when inactive,
 * calling SetActive only when that state changes.
 */
using UnityEngine;

public class ShowTheBell : MonoBehaviour {

	PlayerControllerScript pam;

	GameObject bell;
	
	bool isVisible;


	void Awake ()
	{
		pam = GetComponentInParent<PlayerControllerScript>();

		bell = GameObject.Find("dzwonek_krotki_mdl_dzwonek").gameObject;

		isVisible = true;
	}
	
	
	void Update () {


		if (pam.IsActive && isVisible) {

			bell.SetActive (false);

			isVisible = false;
		} else if(!pam.IsActive && !isVisible){

			bell.SetActive (true);

			isVisible = true;

		}




	}
}
