/*
 * Swings this object's yaw one 45-degree step to either side of its starting angle, in response to
 * swipe events or the Q and W keys. rotateState records the side it is on, and each rotate call
 * picks a target yaw, updates that state at once and starts a coroutine that eases toward the
 * target. The coroutine raises the static start and end events and sets shared PublicStatics flags
 * while it runs. Swipe rotation needs a saved progress key or an EnableRotation assignment, and a
 * right step after a left one saves those keys.
 */
using UnityEngine;
using System.Collections;

public class VertPivotC : MonoBehaviour{
    [HideInInspector]
    public float minimumTilt = -30f;
    [HideInInspector]
    public float maximumTilt = 30f;

    /// <summary>
    /// Holds the running easing coroutine so that a new step can stop it before starting its own.
    /// </summary>
    IEnumerator _currentEffect;



    private float yaxis;
    private float vertSpeed; 
    private float rotationY; 
    private Quaternion originalRotation;
    public float rotationSpeed;
    public float lerpSpeed;
    private Quaternion rot;
    private Vector3 pos;
    private bool isRotating;
    /// <summary>
    /// -1 after a left step, +1 after a right step, 0 at the original yaw; the input guards keep it
    /// in that range.
    /// </summary>
    private int rotateState;
    private bool _canDoRotation=true;
    private bool _doneLeftTutorialRotation;
    private bool _doneRightTutorialRotation;
    private static PivotHandler startHandlerSlot;
    private static PivotHandler endHandlerSlot;
    /// <summary>
    /// Empty default handlers let RotateCam invoke the events without a null check.
    /// </summary>
    public static PivotHandler OnRotationStarted=a=>{};
    public static PivotHandler OnRotationEnded=a=>{};
    

    public delegate void PivotHandler(VertPivotC pivotScript);

    public bool IsDiagonalToScene {
        get { return rotateState != 0;}
    }
    public bool IsRotatedLeft{
        get { return rotateState < 0;}
    }
    public bool IsRotatedRight{
        get { return rotateState > 0;}
    }
    void Awake()    
    {
        rot = GetComponent<Transform>().rotation;
        pos = GetComponent<Transform>().position;
        // Every target yaw is built from this captured rotation rather than the current one, so
        // repeated steps do not drift.
        originalRotation = transform.rotation;
        rotateState = 0;
        isRotating = false;
        
    }
    void Start(){
        if(PlayerPrefs.HasKey("UnlockCamActions") || PlayerPrefs.HasKey("Tutorial7Done")) {
            _canDoRotation=true;
        }
        else{
            _canDoRotation=false;
        }
    }
    public bool EnableRotation{
        // The assigned value is ignored; any assignment turns rotation on.
        set{_canDoRotation=true;}
    }
    public bool DoneLeftTutorialRotation{
        get{return _doneLeftTutorialRotation;}
    }
    public bool DoneRightTutorialRotation{
        get{return _doneRightTutorialRotation;}
    }

    void OnEnable(){
        DoubleTapScript.OnSwipe+=OnSwipe;
    }
    void OnDisable(){
        DoubleTapScript.OnSwipe-=OnSwipe;
    }
    void OnSwipe(Vector2 direction){
        if(_canDoRotation){
            if(!PublicStatics.isPaused && !PublicStatics.matteSceneisPlaying && !Camera.main.GetComponent<ShakeCamera>().CameraIsShaking && !isRotating && !PublicStatics.usingLadder) {
                // A rightward swipe calls Rotate45Left and a leftward swipe calls Rotate45Right;
                // other directions do nothing.
                if(rotateState > -1 && direction == Vector2.right) {
                    Rotate45Left();
                }
                else if(rotateState < 1 && direction == Vector2.left) {
                    Rotate45Right();
                }
            } 
        }
    }
	void Update() {
        // The keyboard path checks only the range and isRotating, not _canDoRotation or the pause
        // flags.
        if(Input.GetKeyDown(KeyCode.Q) && rotateState > -1 &&!isRotating) {
            Rotate45Left();
            return;
        }
        if(Input.GetKeyDown(KeyCode.W) && rotateState < 1&& !isRotating) {
            Rotate45Right();
            return;
        }   
    }

    public void Rotate45Left() {
        _doneLeftTutorialRotation=true;
        if(AnalyticsWrapperScript.Instance){
            AnalyticsWrapperScript.Instance.RotationUsed();
        }
        Vector3 pos;
        Quaternion rotAngle;


        // From center the target is the original yaw plus 45 degrees; from any other state it goes
        // back to the original yaw. The current x and z angles are kept.
        if(rotateState == 0) {
            pos = transform.localPosition;
            rotAngle = Quaternion.Euler(transform.rotation.eulerAngles.x, originalRotation.eulerAngles.y + 45, transform.rotation.eulerAngles.z);
        }
        else {
            pos = transform.localPosition;
            rotAngle = Quaternion.Euler(transform.rotation.eulerAngles.x, originalRotation.eulerAngles.y, transform.rotation.eulerAngles.z);
        }

        // The state changes before the animation ends, so IsRotatedLeft and IsRotatedRight already
        // report the target.
        rotateState -= 1;
        
        if(_currentEffect != null)
            StopCoroutine(_currentEffect);

        _currentEffect = RotateCam(rotAngle,pos);
        StartCoroutine(_currentEffect);
    }

    public void Rotate45Right() {
        // The right step counts for the tutorial, and the keys are saved, only after a left step
        // this session.
        if(_doneLeftTutorialRotation){
            _doneRightTutorialRotation=true;
            PlayerPrefs.SetInt("UnlockCamActions",1);
            PlayerPrefs.SetInt("Tutorial7Done",1);
        }
        if(AnalyticsWrapperScript.Instance){
            AnalyticsWrapperScript.Instance.RotationUsed();
        }
        Vector3 pos;
        Quaternion rotAngle;

        if(rotateState == 0) {
            pos = transform.localPosition;
            rotAngle = Quaternion.Euler(transform.rotation.eulerAngles.x, originalRotation.eulerAngles.y - 45, transform.rotation.eulerAngles.z);
        }
        else {
            pos = transform.localPosition;
            rotAngle = Quaternion.Euler(transform.rotation.eulerAngles.x, originalRotation.eulerAngles.y, transform.rotation.eulerAngles.z);
        }

        rotateState += 1;


        if(_currentEffect != null)
            StopCoroutine(_currentEffect);

        _currentEffect = RotateCam(rotAngle,pos);
        StartCoroutine(_currentEffect);
    }

    /// <summary>
    /// Each frame closes the remaining gap by Time.deltaTime * 8; at 60 fps that is about 13
    /// percent. isRotating clears at i == 10, so new input is taken while easing goes on. A stopped
    /// run never raises OnRotationEnded.
    /// </summary>
    IEnumerator RotateCam(Quaternion rotAngle,Vector3 pos) {
        PublicStatics.drag=true;
        isRotating = true;
        int i = 0;
        PublicStatics.rotatingSwipe = true;
        PivotHandler handler = OnRotationStarted;
        handler(this);
        while(i <= 50) {
            yield return null;
            transform.rotation = Quaternion.Lerp(transform.rotation, rotAngle, Time.deltaTime * 8);
            transform.localPosition = Vector3.Lerp(transform.localPosition,pos,Time.deltaTime * 8);


            if(i== 10) {
                isRotating = false;
            }
            else if(transform.rotation == rotAngle || i==50) {
                transform.rotation = rotAngle;
                transform.localPosition= pos;
                    break;
            }
            i++;
        }
        
        PublicStatics.drag=false;
        PublicStatics.rotatingSwipe = false;
        handler = OnRotationEnded;
        handler(this);
        

    }

    /// <summary>
    /// Wraps once by 360 only outside ±360, then clamps; with limits -30 and 30, -400 becomes -40,
    /// then -30.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max) {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
