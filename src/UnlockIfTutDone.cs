/*
 * Makes this object's swipeBox movable once the Tutorial4Done key exists, whatever its value.
 */
using UnityEngine;

public class UnlockIfTutDone : MonoBehaviour
{
    swipeBox swipe;

	void Start ()
    {
        swipe = GetComponent<swipeBox>();

        if(PlayerPrefs.HasKey("Tutorial4Done"))
        {
            swipe.unMovable = false;
        }
	}
}
