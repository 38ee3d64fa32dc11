/*
 * Pauses the cubeXX animation whenever something lies within reach on either side along world x,
 * and lets it run otherwise. The check runs every physics step.
 */
using UnityEngine;

public class autoCubeX : MonoBehaviour {

    private Animation anim;
    
    void Awake()
    {
        anim = GetComponent<Animation>();
    }

    void FixedUpdate()
    {
        // Ray length is half the y scale, so scale y 2 reaches 1 unit each way.
        if (Physics.Raycast(transform.position, new Vector3(1, 0, 0), transform.localScale.y * 0.5f) || Physics.Raycast(transform.position, new Vector3(-1, 0, 0), transform.localScale.y * 0.5f))
        {
            anim["cubeXX"].speed = 0;
        }
        else
        {
            anim["cubeXX"].speed = 1;
        }
    }
}
