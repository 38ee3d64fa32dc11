/*
 * Animates an object rising into place. From one to twenty seconds after Awake, it eases toward
 * targetPoint while its Cylinder child turns toward 180 degrees and drifts to a point 0.6 above
 * that. The Krolowa child bobs on a sine wave each LateUpdate. The marker is hidden in Awake, then
 * attached and shown after ten seconds.
 */
using UnityEngine;
using System.Collections;

public class emergeQueen : MonoBehaviour {
    private float startTime;
    private Transform cylinder;
    private Transform ownTransform;
    private Transform krolowa;

    private GameControler gc;

    [SerializeField]
    private MarkerScript _marker;

    [SerializeField]
    private Vector3 targetPoint = new Vector3(-1.0f, 0.0f, 1.0f);
    private Quaternion targetRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);

	void Awake () {
        gc = GameObject.FindGameObjectWithTag ("Canvas1").GetComponent<GameControler> ();
        startTime = Time.time;
        ownTransform = GetComponent<Transform> ();
        cylinder = transform.Find ("Cylinder");
        // Transform.Find searches direct children, so Krolowa has to sit directly under Cylinder.
        krolowa = cylinder.Find ("Krolowa");
        StartCoroutine (ShowMarker ());

        _marker.Hide();
	}

	void Update () {
        if (Time.time > startTime + 1.0f && Time.time < startTime + 20.0f) {

            // A per-frame lerp factor only approaches the target, getting closer each frame; the
            // 20-second window ends the motion.
            ownTransform.position = Vector3.Lerp (ownTransform.position, targetPoint, Time.deltaTime * 0.6f);
            cylinder.rotation = Quaternion.Lerp (cylinder.rotation, targetRotation, Time.deltaTime * 0.5f);
            cylinder.position = Vector3.Lerp (cylinder.position, targetPoint + Vector3.up * 0.6f, Time.deltaTime * 0.06f);
        }
    }

    void LateUpdate () {
        // The sine term is added to y each frame rather than set as an offset, so y shifts by at
        // most 0.005 per frame.
        krolowa.position = new Vector3 (krolowa.position.x, krolowa.position.y + Mathf.Sin (Time.time * 1.5f) * 0.005f, krolowa.position.z);
    }

    private IEnumerator ShowMarker() {
        yield return new WaitForSeconds(10.0f);
        _marker.AttachTo(transform);
        _marker.Show();
    }
}
