/*
 * Scrolls a camera vertically from single-finger drags, with momentum that fades once the finger
 * lifts, and adds a slight sideways sway every frame. Awake records where the tagged player starts
 * and finds the menu controller. Start calls PositionPlayer for the last played level, then moves
 * the camera by however far the player moved vertically, so the two keep their relative placement.
 * Update applies the scroll ease, and LateUpdate adds the sway afterwards.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public bool backToMenu;
    public bool goToLevel;

    public float scroll;

    private Transform player;
    private Vector3 offset;
    private Vector3 wobble;
    private Vector3 playerStartPosition;
    private float dist;
    public float smooth = 1.5f;
    private float[] w;
    private MapMenuController mapMenu;

	void Awake () {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        playerStartPosition = player.position;

        mapMenu = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<MapMenuController>();
        w = new float[3];
        wobble = new Vector3(0 , 0 , 0);
    }

	void Start () {
        mapMenu.PositionPlayer(PublicStatics.lastPlayedLvl);
        // dist is positive when the player ends lower than it started; e.g. start y 5 and new y 2
        // give dist 3, so the camera drops by 3.
        dist = playerStartPosition.y - player.position.y;
        transform.position = new Vector3(transform.position.x, transform.position.y - dist, transform.position.z);
	}

	void Update () {
        if (Input.touchCount == 1) {

            if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                Vector2 TouchDeltaPosition = Input.GetTouch(0).deltaPosition;
                // The 0.03 factor turns pixel deltas into world units, and scroll adds up across
                // frames, so it acts as a velocity rather than a position.
                scroll += TouchDeltaPosition.y * 0.03f;
                Debug.Log("SCROLL = " + scroll);
            }
        }
        if (Input.touchCount == 0) {
            // With no touches, scroll decays toward zero at a rate tied to frame time, then snaps
            // to zero below 0.1 so it doesn't creep on indefinitely.
            scroll = Mathf.Lerp(scroll, 0, Time.deltaTime * 1.1f);
            if (Mathf.Abs(scroll) < 0.1f) {
                scroll = 0;
            }        
        }

        Vector3 lerpScroll = transform.position - Vector3.up * scroll;
        // Only the target is clamped, so the camera eases toward a y between -7.5 and 28.5 instead
        // of jumping to it.
        lerpScroll = new Vector3(lerpScroll.x, Mathf.Clamp(lerpScroll.y, -7.5f, 28.5f), lerpScroll.z);

        transform.position = Vector3.Lerp(transform.position, lerpScroll, smooth * Time.deltaTime);
	}
	
    private void LateUpdate() {
        transform.position += Vector3.right*Mathf.Sin(Time.time * 0.9f) * 0.004f;
    }

    private void NewWobbleTarget () {
        print("new wobble target");
        for (int i = 0; i < 3; i++) {
            w[i] = Random.Range(-0.2f, 0.2f);
        }
        wobble = new Vector3(w[0], w[1], w[2]);
    }

    private void SmoothLookAt() {
        Vector3 relPlayerPosition = player.position - transform.position;
        Quaternion lookAtRotation = Quaternion.LookRotation(relPlayerPosition, Vector3.up);

        transform.rotation = Quaternion.Lerp(transform.rotation, lookAtRotation, smooth * Time.deltaTime);
    }
}
