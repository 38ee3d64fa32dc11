/*
 * Plays a half-speed animation on a map cube whose level directly follows the last played level.
 */
using UnityEngine;

public class SetMapCubeBlick : MonoBehaviour {
    private int levelNo;
    private Animator anim;
	// Use this for initialization
	void Start () {
        levelNo = transform.parent.GetComponentInChildren<MapsPoints>().levelNo;
        anim = GetComponent<Animator>();

        // For example, with levelNo 5 the trigger fires only when lastPlayedLvl is 4.
        if (PublicStatics.lastPlayedLvl == levelNo - 1)
        {
            anim.speed = 0.5f;
            anim.SetTrigger("Animate");
        }
	}
}
