/*
 * Deactivates this object on each enable when fewer than two objects are tagged Player.
 */
using UnityEngine;

public class DisableSwitcherIfOnePlayer : MonoBehaviour {

	private GameObject[] players;
	
	void OnEnable () 
	{
		players = GameObject.FindGameObjectsWithTag("Player");
		
		if(players.Length < 2)
			this.gameObject.SetActive(false);
	}
}
