/*
 * Only logs an error message from Awake and has no other behaviour.
 */
using UnityEngine;

public class MakeLadder : MonoBehaviour {
	void Awake () {
        Debug.LogError("Nie uzywaj tej klasy! Zamiast tego powinna byc uzyta LadderControllerScript");
	}
}
