/*
 * Fails the level immediately when any collider whose root object is tagged Player enters this
 * trigger.
 */
using UnityEngine;

public class FallDownControler : MonoBehaviour {
	
	private GameControler gc;
	
	private void Awake() {
		gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();	
	}
	
	private void OnTriggerEnter(Collider objectCollide)
	{
		if(objectCollide.GetComponent<Collider>().transform.root.tag == "Player")
		{
			gc.LevelFailed(0.0f);
		}
	}
}
