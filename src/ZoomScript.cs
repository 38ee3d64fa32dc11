/*
 * Zooms the main camera by changing its field of view between a maximum read at Start and a
 * minimum 16 below it. Pinch events from DoubleTapScript reach Zoom only when tutorial progress,
 * pause, shake, ladder and rotation states allow it; the Z and X keys call Zoom directly.
 * ForceZoomOut runs a coroutine that eases back to the maximum, then reports to analytics and
 * raises OnZoomed. Rotation start and end events turn zooming off and back on.
 */
using UnityEngine;
using System.Collections;

#region RequireComponent Region

[RequireComponent(typeof(DoubleTapScript))]
public class ZoomScript : MonoBehaviour {

    #endregion

    #region Variables Region

    [SerializeField]
    private float _zoomMultiplier = 1.0f;
    private float _maxFov;
    private float _minFov;
    private float _snapDuration = .8f;
    private IEnumerator _currentZoom;
    private bool _canZoom = true;

    #endregion

    public delegate void ZoomHandler(ZoomScript zoomScript);
    /// <summary>
    /// Starting with an empty delegate lets OnZoomed be invoked without a null check.
    /// </summary>
    public static ZoomHandler OnZoomed = delegate { };

    void Awake () {
        if(Application.platform == RuntimePlatform.Android) {
            // On Android the easing rate is ten times higher.
            _zoomMultiplier *= 10.0f;
        }

        // Zoom starts locked unless either preference key exists, and OnPinch checks the keys
        // again on every pinch.
        if (!PlayerPrefs.HasKey("Tutorial5Done") && !PlayerPrefs.HasKey("UnlockCamActions")) {
            _canZoom = false;
        }
    }

    void Start () {
        if (PublicStatics.isiPhone) {
            // This runs before the maximum is read, so with the flag set the whole range shifts up
            // by 7.
            Camera.main.fieldOfView += 7f;
            print("iphone, adding FOV");
        }

        _maxFov = Camera.main.fieldOfView;
        // E.g. a field of view of 60 gives a range from 44 to 60.
        _minFov = _maxFov - 16f;
    }

    void Update () {
        if (Input.GetKeyDown (KeyCode.Z)) {
            Zoom(10f);
        } else if (Input.GetKeyDown (KeyCode.X)) {
            Zoom(-10f);
        }
    }

    // Zoom property
    public bool ZoomIn {
        get {
            // True for any zoom in, since any field of view other than the maximum counts.
            return Camera.main.fieldOfView != _maxFov;
        }
    }

    public bool EnableZoom {
        // Any assigned value enables zoom, so assigning false does not disable it.
        set { _canZoom = true; }
    }

    public void Zoom (float pinchValue) {
        PublicStatics.pinching = true;
        // Each call moves only a fraction of pinchValue, e.g. 0.016 s × multiplier 1 moves 0.16 of
        // it. A positive value widens the view, and the result stays within the range.
        Camera.main.fieldOfView = Mathf.Clamp (
            Mathf.Lerp(Camera.main.fieldOfView, Camera.main.fieldOfView + pinchValue, Time.deltaTime * _zoomMultiplier),
            _minFov,
            _maxFov
        );
        PublicStatics.pinching = false;
    }

    public void ForceZoomOut () {
        if(_currentZoom != null) {
            StopCoroutine(_currentZoom);
        }

        // Replacing any running snap keeps one coroutine in charge of the field of view.
        _currentZoom = ZoomOnFovCoroutine(_maxFov);

        StartCoroutine (_currentZoom);
    }

    private IEnumerator ZoomOnFovCoroutine (float destinationFov) {
        PublicStatics.pinching = true;
        float snapTime = 0f;
        // Exact comparison ends because snapTime is clamped to exactly _snapDuration.
        while (snapTime != _snapDuration) {
            yield return null;
            snapTime = Mathf.Clamp (snapTime + Time.deltaTime, 0f, _snapDuration);
            // The fraction grows each frame and reaches 1 when snapTime hits 0.8, so the last step
            // lands exactly on the destination.
            Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, destinationFov, Mathf.Clamp(snapTime / _snapDuration, 0f, 1f));
        }

        if (AnalyticsWrapperScript.Instance) {
            AnalyticsWrapperScript.Instance.ZoomUsed ();
        }

        OnZoomed (this);

        PublicStatics.pinching = false;
    }

    // Subscription and unsubscription to events
    void OnEnable () {
        // Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
        // disabled instance.
        DoubleTapScript.OnPinch += OnPinch;
        VertPivotC.OnRotationStarted += OnRotationStarted;
        VertPivotC.OnRotationEnded += OnRotationEnded;
    }

    void OnDisable () {
        DoubleTapScript.OnPinch -= OnPinch;
        VertPivotC.OnRotationStarted -= OnRotationStarted;
        VertPivotC.OnRotationEnded -= OnRotationEnded;
    }

    void OnPinch (float pinchValue) {
        if(PlayerPrefs.HasKey("UnlockCamActions") || PlayerPrefs.HasKey("Tutorial5Done")) {
            _canZoom = true;
        }
        if (!_canZoom || PublicStatics.isPaused || PublicStatics.matteSceneisPlaying || PublicStatics.rotatingSwipe || Camera.main.GetComponent<ShakeCamera>().CameraIsShaking || PublicStatics.usingLadder) {
            return;
        }

        Zoom (pinchValue);
    }

    void OnRotationStarted (VertPivotC camera) {
        _canZoom = false;
    }

    void OnRotationEnded (VertPivotC camera) {
        _canZoom = true;
    }
}
