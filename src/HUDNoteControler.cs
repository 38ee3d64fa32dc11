/*
 * Runs a horizontally scrolling strip of step notes, each 1100 units wide, whose sliders fill over
 * time. Space or StartTimeActions triggers ActivateTimer, which turns on the disco lights, freezes
 * the chasing enemy, spawns the next note and either fades the strip in or slides it along.
 * FixedUpdate advances the sliders while the timer runs. When one note's width has elapsed, Update
 * stops the timer and starts a fade-out, and the finished fade-out slides the strip to the next
 * note and makes it active. The static RunNoteTimer flag is shared with other classes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HUDNoteControler : MonoBehaviour {

    /// <summary>
    /// Note 1 must already be a child of this panel, because Start looks it up; SetNotes then
    /// creates note 2 at x = 1100.
    /// </summary>
    private int _currentActiveLine = 1;
    private int _currentStep = 2;

    private GameObject chaseCharacter;

    //Slide Parameters
    private GameObject startBar;
    private GameObject endBar;
    private float _sliderInProgress;
    private float _slideNotesMaxPosition;
    private float _totalSlide;
    private float _mainTimeSlide;
    private Slider _sliderIn;
    private Slider _sliderOut;

    //Condition Parameters
    private static bool _timeIsRunning;
    private bool _slideNotesPanel;
    private bool _activateTimer;
    private bool _fadeInNotesPanel;
    private bool _fadeOutNotesPanel;
    private GameObject _fadeInStepObject;
    private GameObject _fadeOutStepObject;

    private float _startChasePeriodTime = 2f; 


    //Lights
    private bool _rotateDirectionLight;

    private void Awake()
    {
        // StartBar and EndBar are siblings of this panel, faded together with it.
        startBar = transform.parent.FindChild("StartBar").gameObject;
        endBar = transform.parent.FindChild("EndBar").gameObject;
        // Needs an object tagged enemy whose chase behaviour ActivateTimer freezes.
        chaseCharacter = GameObject.FindGameObjectWithTag("enemy").gameObject;
    }

    void Start ()
    {
        _sliderIn = transform.FindChild("DiscoHUDStepNote" + _currentActiveLine).transform.FindChild("SliderIn").GetComponent<Slider>();
        _sliderOut = transform.FindChild("DiscoHUDStepNote" + _currentActiveLine).transform.FindChild("SliderOut").GetComponent<Slider>();
        transform.FindChild("DiscoHUDStepNote" + _currentActiveLine).transform.FindChild("SliderOut").FindChild("Handle Slide Area").gameObject.SetActive(true);

        _fadeInStepObject = transform.FindChild("DiscoHUDStepNote" + _currentActiveLine).gameObject;

        SetNotes();
        _waitForChasePeriod = true;
    }
	
	void Update ()
    {
       
        if(_fadeInNotesPanel)
        {
            FadeNotesGroup(1);
        }

        if(_fadeOutNotesPanel)
        {
            FadeNotesGroup(0);
        }

        if (_slideNotesPanel)
        {
            SlideNotes();
        }

        // At 110 units per second, 1100 is about ten seconds after the last activation. Fade-out
        // is re-armed every frame while this holds, because FadeNotesGroup clears the flag after
        // each step. The return skips the Space check for that frame.
        if (_mainTimeSlide >= 1100)
        {
            RunNoteTimer = false;

            _fadeOutNotesPanel = true;
            _waitForChasePeriod = true;
            _activateTimer = false;

            LightToggle(false);
            return;
        }
        else if (_totalSlide >= 1100 && _sliderOut.value == 0)
        {
            _sliderInProgress = 0;
            SetNextNote();
        }


        if (Input.GetKeyDown(KeyCode.Space))
        {
            _activateTimer = true;
        }

        if (_activateTimer == true)
        {
            ActivateTimer();
            _activateTimer = false;
        }
    }

    public void FixedUpdate()
    {
        if(RunNoteTimer == true && _slideNotesPanel == false)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so at the default 0.02 s
            // each call adds 2.2, which is 110 per second. Sliders pause while the panel is
            // sliding.
            float slideIncrement = Time.deltaTime * 110;
            _mainTimeSlide += slideIncrement;
            _sliderIn.value += slideIncrement;
            _sliderOut.value -= slideIncrement;
            _sliderInProgress = _sliderIn.value;
            _totalSlide += slideIncrement;

        }
    }



    public void ActivateTimer()
    {
        //Turn off and on the sets of lights
        LightToggle(true);

        if (RunNoteTimer == true)
        {
            _slideNotesPanel = true;
            _slideNotesMaxPosition = ((_currentActiveLine * 1100) - _sliderOut.value) * -1;
        }

        else
        {
            if (_currentActiveLine > 1)
            {
                _slideNotesPanel = true;
                _slideNotesMaxPosition = ((_currentActiveLine * 1100) - _sliderOut.value) * -1;
            }

            _fadeInNotesPanel = true;
            RunNoteTimer = true;
            _sliderInProgress = 0;
        }
        Debug.Log("HUDNote");
        chaseCharacter.GetComponent<Apex.Steering.Behaviours.NEWMonostatosChaseBehavior>().FreezeChase(true);

        // The step counter moves ahead before SetNotes, so the first activation creates note 3 at
        // x = 2200.
        _currentStep++;
        _mainTimeSlide = 0;

        SetNotes();
    }

    private static bool _waitForChasePeriod = false;

    public static bool RunNoteTimer
    {
        get { return _timeIsRunning; }
        set { _timeIsRunning = value; }
    }

    public bool StartTimeActions
    {
        set
        {
            _activateTimer = value;
            // Also starts the DiscoTimer countdown. The note timer itself starts on the next
            // Update, which reads _activateTimer.
            DiscoTimer.Instance.ActivateCountDown = true;

        }
    }

    private void SetNextNote()
    {
        // Only the active line shows its SliderOut handle. The next child must exist already,
        // which SetNotes provides one activation ahead.
        transform.FindChild("DiscoHUDStepNote" + _currentActiveLine).transform.FindChild("SliderOut").FindChild("Handle Slide Area").gameObject.SetActive(false);

        _currentActiveLine++;

        transform.FindChild("DiscoHUDStepNote" + _currentActiveLine).transform.FindChild("SliderOut").FindChild("Handle Slide Area").gameObject.SetActive(true);
        _sliderIn = transform.FindChild("DiscoHUDStepNote" + _currentActiveLine).transform.FindChild("SliderIn").GetComponent<Slider>();
        _sliderOut = transform.FindChild("DiscoHUDStepNote" + _currentActiveLine).transform.FindChild("SliderOut").GetComponent<Slider>();
    }

    private void SlideNotes()
    {

        // Lerping toward the target by a fraction of the remaining distance each frame slows as it
        // nears the target. It stops within 2 units and never snaps exactly.
        float newPanelPosition = Mathf.Lerp(GetComponent<RectTransform>().anchoredPosition.x, _slideNotesMaxPosition, Time.deltaTime * 10);
        GetComponent<RectTransform>().anchoredPosition = new Vector2(newPanelPosition, 0);

        if (Mathf.Abs(GetComponent<RectTransform>().anchoredPosition.x - _slideNotesMaxPosition) < 2)
        {
            _slideNotesPanel = false;
        }
    }

    private void SetNotes()
    {
        // Runs exactly once, for the current step.
        for (int i = _currentStep; i < _currentStep + 1; i++)
        {
            GameObject note = Instantiate(Resources.Load("Prefabs/DiscoHUDStepNote"), Vector3.zero, Quaternion.identity) as GameObject;

            note.transform.SetParent(transform);
            note.GetComponent<RectTransform>().anchoredPosition = new Vector2(1100 * (_currentStep - 1), 150); //Last number here is the height above the bottom of the panel
            note.transform.localScale = Vector3.one;
            note.name = "DiscoHUDStepNote" + _currentStep;
            // New notes start with the handle hidden until SetNextNote makes them active.
            note.transform.FindChild("SliderOut").FindChild("Handle Slide Area").gameObject.SetActive(false);
        }
    }

    private void FadeNotesGroup(int _fadeDirection)
    {
        GetComponent<CanvasGroup>().alpha = Mathf.Lerp(GetComponent<CanvasGroup>().alpha, _fadeDirection, Time.deltaTime * 10);
        // The bars lerp from the panel's already updated alpha, so they follow the panel instead
        // of keeping their own fade.
        startBar.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(GetComponent<CanvasGroup>().alpha, _fadeDirection, Time.deltaTime * 10);
        endBar.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(GetComponent<CanvasGroup>().alpha, _fadeDirection, Time.deltaTime * 10);
        //Fade In
        if (_fadeDirection == 1 && GetComponent<CanvasGroup>().alpha > _fadeDirection - .01f)
        {
            _fadeInNotesPanel = false;
            GetComponent<CanvasGroup>().alpha = _fadeDirection;
        }
        //Fade Out
        if (_fadeDirection == 0 && GetComponent<CanvasGroup>().alpha < _fadeDirection + .01f)
        {
            GetComponent<CanvasGroup>().alpha = _fadeDirection;
            _fadeOutNotesPanel = false;
            _slideNotesPanel = true;
            _sliderInProgress = 0;
            _slideNotesMaxPosition = _currentActiveLine * 1100 * -1;
            _mainTimeSlide = 0;
            SetNextNote();
        }
        // Cleared after every call, including fade-in calls, so a fade-out lasts only while Update
        // keeps setting the flag.
        _fadeOutNotesPanel = false;
    }

    private void LightToggle(bool _discoLightsOn)
    {
        // Lights on turns off the main and floor lights and enables every disco light, and false
        // reverses this. Each DiscoLights entry needs a DiscoLight component.
        if (_discoLightsOn == true)
        {
            DiscoControler.Instance.MainLight.enabled = false;
            DiscoControler.Instance.FloorLight.enabled = false;

            for (int i = 0; i < DiscoControler.Instance.DiscoLights.Length; i++)
            {
                DiscoControler.Instance.DiscoLights[i].GetComponent<DiscoLight>().EnableLight = true;
            }
        }

        if (_discoLightsOn == false)
        {
            DiscoControler.Instance.MainLight.enabled = true;
            DiscoControler.Instance.FloorLight.enabled = true;

            for (int i = 0; i < DiscoControler.Instance.DiscoLights.Length; i++)
            {
                DiscoControler.Instance.DiscoLights[i].GetComponent<DiscoLight>().EnableLight = false;
            }
        }
    }
}
