/*
 * Toggles two prop objects. idle and walk hide both the mirror and the bell, while makeMirror and
 * ringBell each show one.
 */
using UnityEngine;

public class PaminaAnimationItemsScript : MonoBehaviour
{
    public GameObject mirror;
    public GameObject bell;

    private void idle()
    {
        mirror.SetActive(false);
        bell.SetActive(false);
    }

    private void walk()
    {
        mirror.SetActive(false);
        bell.SetActive(false);
    }

    private void makeMirror()
    {
        mirror.SetActive(true);
    }

    private void ringBell()
    {
        bell.SetActive(true);
    }
}
