/*
 * On start, shifts the object one unit along local z for a single frame and then moves it back.
 */
using UnityEngine;
using System.Collections;
using Apex.WorldGeometry;

public class ApexLatencyBugWorkAround : MonoBehaviour
{
    GridComponent[] grids;


    // Use this for initialization
    void Start()
    {
        StartCoroutine(BezSensu());


    }

    IEnumerator BezSensu()
    {
        transform.Translate(new Vector3(0, 0, 1));
        // The offset lasts exactly one frame before the opposite translate undoes it.
        yield return null;
        gameObject.GetComponents<GridComponent>();
        transform.Translate(new Vector3(0, 0, -1));

    }


}
