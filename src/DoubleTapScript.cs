/*
 * Turns input into static pinch and swipe events for other scripts, with each delegate starting as
 * an empty lambda so it can be raised without a null check. Nothing fires while the pointer is
 * over UI. The editor maps the scroll wheel and arrow keys to these events. On device only
 * two-finger touches count, and any other touch count re-arms swiping and ends a pinch.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DoubleTapScript : MonoBehaviour
{
    public delegate void PinchHandler(float pinchValue);
    public static PinchHandler OnPinch = (float a) => {};

    public delegate void SwipeHandler(Vector2 direction);
    public static SwipeHandler OnSwipe = (Vector2 a) => {};

    private bool _canCheckSwipe = false;
    private bool _isPinching = false;

    private float _angle = 40.0f;

    void Update()
    {
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (Application.isEditor)
        {
            if(Input.GetAxis("Mouse ScrollWheel") != 0f)
            {
                OnPinch(-Input.GetAxis("Mouse ScrollWheel"));
            }
            else if(Input.GetKeyDown(KeyCode.LeftArrow))
            {
                OnSwipe(Vector2.left);
            }
            else if(Input.GetKeyDown(KeyCode.RightArrow))
            {
                OnSwipe(Vector2.right);
            }
        }
        else if(Input.touchCount == 2)
        {
            Touch touchOne = Input.GetTouch(0);
            Touch touchTwo = Input.GetTouch(1);

            // Both fingers must already be moving, since a finger placed this frame has no usable
            // delta.
            if(_canCheckSwipe
            && touchOne.phase != TouchPhase.Began
            && touchTwo.phase != TouchPhase.Began
            && touchOne.deltaPosition != Vector2.zero
            && touchTwo.deltaPosition != Vector2.zero)
            {
                if (IsHorizontal(touchOne.deltaPosition, _angle) && IsHorizontal(touchTwo.deltaPosition, _angle) && Vector2.Distance(touchOne.position, touchTwo.position) <= 500f)
                {
                    // Once a contact has become a pinch it never swipes, and clearing
                    // _canCheckSwipe allows one swipe per two-finger contact.
                    if (!_isPinching)
                    {
                        _canCheckSwipe = false;
                        OnSwipe((Vector2.Angle(touchOne.deltaPosition, Vector2.left) <= _angle) ? Vector2.left : Vector2.right);
                    }
                }
                else
                {
                    _isPinching = true;

                    Vector2 touchOnePreviousPosition = touchOne.position - touchOne.deltaPosition;
                    Vector2 touchTwoPreviousPosition = touchTwo.position - touchTwo.deltaPosition;

                    float prevTouchDeltaMag = (touchOnePreviousPosition - touchTwoPreviousPosition).magnitude;
                    float touchDeltaMag = (touchOne.position - touchTwo.position).magnitude;

                    // Positive when fingers close: 300 pixels apart shrinking to 280 gives 20.
                    float pinchValue = prevTouchDeltaMag - touchDeltaMag;
                    OnPinch(pinchValue);
                }
            }
        }
        else
        {
            _canCheckSwipe = true;
            _isPinching = false;
        }
    }

    private bool IsHorizontal(Vector2 direction, float range)
    {
        // Within range degrees of left or right counts as horizontal; with 40, an angle to left of
        // 0–40 or 140–180 passes, 41–139 fails.
        if (Vector2.Angle(direction, Vector2.left) > range && Vector2.Angle(direction, Vector2.left) < (180.0f - range))
        {
            return false;
        }

        return true;
    }
}
