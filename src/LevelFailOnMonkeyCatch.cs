/*
 * Fails the level when a collider tagged PlayerColider enters this trigger and kills the
 * PlayerControllerScript on that collider's parent.
 */
using UnityEngine;

public class LevelFailOnMonkeyCatch : MonoBehaviour
{
    private GameControler gc;

    private void Awake()
    {
        gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().tag == "PlayerColider")
        {
            gc.LevelFailed(0.5f);
            other.transform.parent.gameObject.GetComponent<PlayerControllerScript>().Die(false);
        }
    }
}
