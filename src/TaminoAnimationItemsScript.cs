/*
 * Hides the flute prop on idle and walk, and shows it on makeFlute.
 */
using UnityEngine;

public class TaminoAnimationItemsScript : MonoBehaviour
{
    public GameObject flute;

    private void idle()
    {
        flute.SetActive(false);
    }

    private void walk()
    {
        flute.SetActive(false);
    }

    private void makeFlute()
    {
        flute.SetActive(true);
    }
}
