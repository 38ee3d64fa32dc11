/*
 * In Awake, finds the object tagged Player, then calls Stop on its SteerableUnitComponent one
 * second later through a coroutine.
 */
using UnityEngine;
using System.Collections;

using Apex.Steering;
using Apex.Steering.Behaviours;
using Apex.Steering.Components;

public class StopMoving : MonoBehaviour {
	
	private GameObject player;
	private Apex.Steering.SteerableUnitComponent steerScript;
	
	// Use this for initialization
	void Awake () {
		// Throws if no object is tagged Player.
		player = GameObject.FindGameObjectWithTag ("Player");
		steerScript = player.GetComponent<SteerableUnitComponent>();

		StartCoroutine (StopMe ());
	}

	IEnumerator StopMe(){

		yield return new WaitForSeconds (1);
		steerScript.Stop ();

	}
}
