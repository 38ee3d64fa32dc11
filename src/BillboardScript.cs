/*
 * Each frame, aligns the object with the main camera's rotation, flipped when reversed is set.
 */
using UnityEngine;

public class BillboardScript : MonoBehaviour
{
    public bool reversed;

    void Update()
    {
        transform.LookAt(transform.position + Camera.main.transform.rotation * (reversed ? Vector3.forward : Vector3.back),
        Camera.main.transform.rotation * Vector3.up);
    }
}
