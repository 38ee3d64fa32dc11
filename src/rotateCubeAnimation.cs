/*
 * Orbits this object around a Player-tagged object and rocks its modul child about a rotationPivot
 * inside it. Each instance picks its speeds at random, and the motion runs every frame from Start
 * on.
 */
using UnityEngine;
using System.Collections;

public class rotateCubeAnimation : MonoBehaviour {

    private Transform GlobalPivot;
    private Transform MiniPivot;
    private Transform modul;

    private float orbitFactor;
    private float tiltFactor;

    private bool rotate = true;

    void Awake()
    {
        GlobalPivot = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        modul = transform.Find("modul").GetComponent<Transform>();
        MiniPivot = modul.Find("rotationPivot").GetComponent<Transform>();
        orbitFactor = Random.Range(-0.2f, 0.5f);
        tiltFactor = Random.Range(-2f, 2f);
    }

    void Start()
    {
        StartCoroutine(Rotation());
    }

    IEnumerator Rotation() 
    {
        while (rotate)
        {
            // Orbit speed is 20 times the factor in degrees per second, so 0.5 gives 10, and a
            // negative factor reverses the direction.
            transform.RotateAround(GlobalPivot.position, Vector3.up, 20 * Time.deltaTime * orbitFactor);
            modul.RotateAround(MiniPivot.position, Vector3.right, 20 * Time.deltaTime * tiltFactor);
            yield return 0;
        }
    }
}
