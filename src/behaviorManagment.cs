/*
 * Component holding only a private timer that starts at zero.
 */
using UnityEngine;

public class behaviorManagment : MonoBehaviour {

    private float timer = 0.0f;
}
