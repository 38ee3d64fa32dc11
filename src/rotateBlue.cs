/*
 * Lets the player drag this object to spin it about its local z axis, and snaps it to the nearest
 * 90 degrees whenever no drag is flagged. The drag flag lives in PublicStatics, so a drag on
 * rotateGreen also holds off this snapping, and the reverse.
 */
using UnityEngine;
using System.Collections;

public class rotateBlue : MonoBehaviour {

    private Vector3 oldMousePos;
    private float roundZrot;

    void Awake()
    {
        oldMousePos = Vector3.zero;
    }

    void FixedUpdate()
    {
        if (!PublicStatics.drag)
        {
            if (transform.eulerAngles.z % 90.0f != 0)
            {
                // Rounds z to the nearest multiple of 90. For 100 the remainder is 10, so it goes
                // to 90; for 140 the remainder is 50, so it goes to 140 + 90 - 50 = 180.
                if(transform.eulerAngles.z%90.0f <= 45)
                    roundZrot = transform.eulerAngles.z - transform.eulerAngles.z % 90.0f;
                else    
                    roundZrot = transform.eulerAngles.z + 90.0f - transform.eulerAngles.z % 90.0f;

                Quaternion endRot = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, roundZrot);

                transform.rotation = Quaternion.Slerp(transform.rotation, endRot, Time.deltaTime * 20);
            }
        } 
    }

    void OnMouseDrag()
    {
        // A zero oldMousePos means no press point has been stored yet, and the first drag event
        // stores it. Later events rotate only once the pointer is over 15 pixels from that point.
        // The turn grows with that distance because the press point is kept for the whole drag.
        if (oldMousePos != Vector3.zero && Vector3.Distance(oldMousePos, Input.mousePosition) > 15)
        {
            PublicStatics.drag = true;
            var dist = Vector3.Distance(oldMousePos, Input.mousePosition);
            // Moving up from the press point turns negative; moving down turns positive.
            if (oldMousePos.y < Input.mousePosition.y)
            {
                dist *= -1;
            }
            
            transform.Rotate(new Vector3(0, 0, dist) * 2 * Time.deltaTime, Space.Self);
        }
        else if (oldMousePos == Vector3.zero)
        {
            oldMousePos = Input.mousePosition;
        }
        else
        {
            PublicStatics.drag = false;
        }
    }

    void OnMouseUp()
    {
        oldMousePos = Vector3.zero;
        SetDragFalse();
    }

    public void SetDragFalse()
    {
        StartCoroutine(DragFalseAfterASec());
    }

    public IEnumerator DragFalseAfterASec()
    {
        // Waits one frame before clearing the flag, so code that checks it later in the same frame
        // still sees the drag.
        yield return 0;
        PublicStatics.drag = false;
    }
}
