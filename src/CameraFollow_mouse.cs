/*
 * Drives a menu camera from mouse drags. A press records the start y, holding past a small
 * distance switches into sliding, and release lets the camera glide toward a farther target with
 * easing that speeds up over time. Start puts the camera at the current block height and starts a
 * coroutine that turns it toward a fixed look-at point. BackLerp and SceneLerp stop that coroutine
 * and start a new one toward other points, so one rotation runs at a time. The static sliding flag
 * is exposed through CanDoClick so clicks can be ignored during a drag.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow_mouse : MonoBehaviour {

    public float lookAtTime = 15;

    public bool backToMenu;
    public bool goToLevel;

    public float YOffset;

    MapMenuController mapMenu;

    private float _touchY;
    private float _lastTouchY;
    private float _smoothing = 0.5f;
    private float _maxY = 13.5f;
    private float _minY = -11.0f;
    private float _slideMinDistance = 5.0f;
    private float _scaleFactor = 0.01f;
    private float _slow;
    private Vector3 _pos;
    private Vector3 _lerpPos;
    /// <summary>
    /// Static, so every instance and CanDoClick share one drag state.
    /// </summary>
    private static bool _isSliding = false;
    private IEnumerator _lerpCamera;

    void Awake() {
       transform.rotation = Quaternion.Euler(29, 100, 0);
    }

    void Start() {
        mapMenu = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<MapMenuController>();
        mapMenu.PositionPlayer(PublicStatics.lastPlayedLvl);

        // YOffset sits 1.2 above the current block, and the look-at points subtract it back out.
        YOffset = mapMenu.CurrentBlockPosition.y + 1.2f;

        transform.position = new Vector3(transform.position.x, YOffset, transform.position.z);
        _pos = _lerpPos = transform.position;

        // The camera y equals YOffset here, so the look-at y works out to CurrentBlockPosition.y.
        Vector3 lookAtPoint = new Vector3(4.85f, mapMenu.CurrentBlockPosition.y + transform.position.y + (YOffset * -1.0f), -12.6f);

        _lerpCamera = SmoothLookAt(lookAtPoint, lookAtTime);
        StartCoroutine(_lerpCamera);
    }

    void LateUpdate() {
        if (Input.GetMouseButtonDown(0)) {
            _touchY = Input.mousePosition.y;
        }
        else if(Input.GetMouseButton(0)) {
            _lastTouchY = Input.mousePosition.y;

            // Before sliding starts, a move has to exceed 5 pixels. Once sliding starts it stays
            // on until release, so smaller moves after that still scroll.
            if (_isSliding || Mathf.Abs(_touchY - _lastTouchY) > _slideMinDistance) {
                _isSliding = true;

                if ((_touchY - _lastTouchY) != 0) {
                    // Dragging down raises the camera, and _lerpPos aims five times farther. E.g.
                    // a 20-pixel drag adds 0.2 to _pos and 1.0 to _lerpPos, both clamped to -11
                    // through 13.5.
                    _pos.y = Mathf.Clamp(transform.position.y + (_touchY - _lastTouchY) * _scaleFactor, _minY, _maxY);
                    _lerpPos.y = Mathf.Clamp(transform.position.y + (_touchY - _lastTouchY) * (_scaleFactor * 5), _minY, _maxY);

                    // Resetting the reference means each frame uses only the new movement, not the
                    // total since the press.
                    _touchY = _lastTouchY;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0)) {
            _isSliding = false;
            _slow = _smoothing;
        }

        _slow += Time.deltaTime;
        // While sliding, the camera closes half the gap each frame. After release the factor is
        // sqrt(_slow)/8, e.g. sqrt(0.5)/8 ≈ 0.088 at release, and it grows as _slow rises, capped
        // at 1.
        transform.position = Vector3.Lerp(transform.position, _isSliding ? _pos : _lerpPos, _isSliding ? _smoothing : Mathf.Min (1.0f, Mathf.Pow (_slow, 0.5f) / 8));        
    }

    private IEnumerator SmoothLookAt(Vector3 lookAt, float lookAtTime) {
        float time = 0f;

        // The target is raised 2 units so the camera aims slightly above the point.
        Vector3 relPlayerPosition = lookAt - transform.position + Vector3.up*2;
        Quaternion lookAtRotation = Quaternion.LookRotation(relPlayerPosition, Vector3.up);

        // time is clamped to exactly lookAtTime, so this exact comparison ends the loop. The
        // fraction reaches 1 on the last frame, which lands exactly on the target rotation.
        while (time != lookAtTime) {
            yield return new WaitForEndOfFrame();
            time = Mathf.Clamp(time + Time.deltaTime, 0.0f, lookAtTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, lookAtRotation, time / lookAtTime);
        }
    }

    public void BackLerp() {
        Vector3 lookAtPoint = new Vector3(27f, mapMenu.CurrentBlockPosition.y + transform.position.y + (YOffset * -1.0f) , 0.5f);

        // Stopping the running turn first keeps two coroutines from both driving the rotation.
        if (_lerpCamera != null) {
            StopCoroutine(_lerpCamera);
        }

        _lerpCamera = SmoothLookAt(lookAtPoint, lookAtTime);
        StartCoroutine(_lerpCamera);
    }

    public void SceneLerp() {
        Vector3 lookAtPoint = new Vector3(-5.3f, mapMenu.CurrentBlockPosition.y + transform.position.y + (YOffset * -1.0f), -47.5f);

        if (_lerpCamera != null) {
            StopCoroutine(_lerpCamera);
        }

        _lerpCamera = SmoothLookAt(lookAtPoint, lookAtTime);
        StartCoroutine(_lerpCamera);
    }

    public static bool CanDoClick {
        get {
            return !_isSliding;
        }
    }
}
