/*
 * While two fingers are down and no rotating swipe is active, eases the local position toward an
 * offset of twenty times the averaged finger movement, with screen y inverted.
 */
using UnityEngine;

public class CameraPan : MonoBehaviour {

    private float speed = 0.035f;

    void LateUpdate() {
        if (Input.touchCount == 2 && !PublicStatics.rotatingSwipe) {
            Vector2 panDelta = (Input.GetTouch(0).deltaPosition + Input.GetTouch(1).deltaPosition) / 2.0f * 20.0f;
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x + panDelta.x, transform.localPosition.y - panDelta.y, transform.localPosition.z), speed * Time.deltaTime);        
        }
    }
}
