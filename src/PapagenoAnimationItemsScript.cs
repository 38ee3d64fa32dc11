/*
 * Hides the bell prop on idle and walk, and shows it on ringBell.
 */
using UnityEngine;

public class PapagenoAnimationItemsScript : MonoBehaviour
{
    public GameObject bell;

    private void idle()
    {
        bell.SetActive(false);
    }

    private void walk()
    {
        bell.SetActive(false);
    }

    private void ringBell()
    {
        bell.SetActive(true);
    }
}
