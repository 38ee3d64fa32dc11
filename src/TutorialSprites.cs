/*
 * Shows tutorial hint sprites one at a time, each with a fade in, an optional wait for the player
 * to dismiss it, and a fade out. The public show methods map to ids 1 to 11, which index _hints or
 * _hints_JP depending on JapanTut. showSprite(int, bool) starts the coroutine at once, or queues
 * the id in _actionList while another hint is on screen; each coroutine starts the next queued id
 * when it ends. Ids 3, 10 and a waiting 6 add a button and darkening plate, and 6 also locks, then
 * unlocks, board pieces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialSprites : MonoBehaviour
{
    public bool JapanTut = false;
    [SerializeField]
    private GameObject
        cant_walk,
        cant_move_ocuppied,
        helpTamino,
        build_path,
        tap_to_move,
        try_to_move,
        unmovable,
        tap_on_door,
        zoom_in,
        zoom_out,
        completePath,

        cant_walk_JP,
        cant_move_ocuppied_JP,
        helpTamino_JP,
        build_path_JP,
        tap_to_move_JP,
        try_to_move_JP,
        unmovable_JP,
        tap_on_door_JP,
        zoom_in_JP,
        zoom_out_JP,
        completePath_JP,

        _button,
        _darkenPlate;

    [SerializeField]
    private float showSpeed = 5f;

    [SerializeField]
    private float showDuration = 5f;

    private bool _isShowing;
    private List<int> _actionList = new List<int>();

    private GameObject[] _hints;
    private GameObject[] _hints_JP;
    private bool[] _waitForSkip;
    /// <summary>
    /// 1-based id of the hint on screen; HideCurrentInfo uses it to release that hint's wait.
    /// </summary>
    private int _currentDisplayedId = 1;
    private TutorialController _tutController;
    /// <summary>
    /// _stop is set by CloseInfoPanel and cleared only in OnEnable; while it is set, every fade and
    /// wait loop exits at once.
    /// </summary>
    private bool _stop, _firstUnmovable;

    void OnEnable()
    {
        // This order defines the ids as index + 1, so build_path is id 10 and completePath is id
        // 11, unlike the field order; both arrays must keep the same order.
        _hints = new GameObject[] { cant_walk, cant_move_ocuppied, helpTamino, tap_to_move, try_to_move, unmovable, tap_on_door, zoom_in, zoom_out, build_path, completePath };
        _hints_JP = new GameObject[] { cant_walk_JP, cant_move_ocuppied_JP, helpTamino_JP, tap_to_move_JP, try_to_move_JP, unmovable_JP, tap_on_door_JP, zoom_in_JP, zoom_out_JP, build_path_JP, completePath_JP };
        _waitForSkip = new bool[_hints.Length];
        if (Application.loadedLevelName.Contains("01_3x3"))
            _tutController = GameObject.FindWithTag("Tutorial").GetComponent<TutorialController>();
       
        _stop = false;
        _firstUnmovable = false;
        for (int i = 0; i < _waitForSkip.Length; i++)
            _waitForSkip[i] = false;
    }

    void Start()
    {
        if (Application.loadedLevelName.Contains("02_3x3"))
        {
            // On the first run of the 02_3x3 level, shows the unmovable hint with a wait and sets
            // ApexOff. It also locks Platform and non-static NotWalkable pieces outside WALL Right
            // until that hint closes.
            if (PlayerPrefs.GetInt("Tutorial2LvLDone") != 1)
            {
                showUnmovable(true);
                PublicStatics.ApexOff = true;

                swipeBox[] swipe = GameObject.FindGameObjectWithTag("GameBoard").GetComponentsInChildren<swipeBox>();

                foreach (swipeBox s in swipe)
                {
                    if (s.transform.parent.name != "WALL Right")
                    {
                        if (s.gameObject.tag == "Platform" || (s.gameObject.tag == "NotWalkable" && !s.gameObject.name.Contains("static")))
                            s.unMovable = true;
                    }
                }
            }
        }

        if (PublicStatics.isiPhone)
        {
            this.GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }

    public void showUnwalkable(bool waitForSkip = false) { showSprite(1, waitForSkip); }

    public void showOcuppied(bool waitForSkip = false) { showSprite(2, waitForSkip); }

    public void showHelpTamino(bool waitForSkip = true) { showSprite(3, waitForSkip); }

    public void showTap_to_move(bool waitForSkip = true) { showSprite(4, waitForSkip); }

    public void showTry_to_move(bool waitForSkip = true) { showSprite(5, waitForSkip); }

    public void showUnmovable(bool waitForSkip = false) { showSprite(6, waitForSkip); }

    public void showTap_on_door(bool waitForSkip = false) { showSprite(7, waitForSkip); }

    public void showZoomIn(bool waitForSkip = false) { showSprite(8, waitForSkip); }

    public void showZoomOut(bool waitForSkip = false) { showSprite(9, waitForSkip); }

    public void showBuildPath(bool waitForSkip = true) { showSprite(10, waitForSkip); }

    public void showCompletePath(bool waitForSkip = true) { showSprite(11, waitForSkip); }

    /// <summary>
    /// Clears the wait flag of the hint on screen so its coroutine moves on to fade out; before any
    /// hint has shown, this clears id 1's flag.
    /// </summary>
    public void HideCurrentInfo() { _waitForSkip[_currentDisplayedId - 1] = false; }

    private void showSprite(int id, bool waitForSkip)
    {
        // The wait flag is stored even when the id is only queued, and a later call for the same
        // id overwrites it.
        _waitForSkip[id - 1] = waitForSkip;

        if (!_isShowing)
        {
            // The id is listed here too, so a repeat request while it shows is not queued again;
            // the coroutine removes it when done.
            _actionList.Add(id);

            if (!JapanTut)
                StartCoroutine(showSprite(_hints[id - 1].GetComponent<SpriteRenderer>(), _hints[id - 1], id));
            else
                StartCoroutine(showSprite(_hints_JP[id - 1].GetComponent<SpriteRenderer>(), _hints_JP[id - 1], id));
        }
        else if (!_actionList.Contains(id))
        {
            _actionList.Add(id);         
        }
    }

    private IEnumerator showSprite(SpriteRenderer _ShowedSprite, GameObject _showedSpriteGameObject, int id)
    {       
        _isShowing = true;
        _showedSpriteGameObject.SetActive(true);
        _currentDisplayedId = id;
        float tmpA = 1f;
        Color DarkenColor = Color.black, buttonColor = Color.black;

        Image ButtonSprite = null, DarkenSprite = null;

        float lerpTime = 0f;
        bool withButton = false;
        
        // Only ids 3 and 10, and id 6 when shown with a wait, get the button and darkening plate;
        // a waiting id 6 also marks the board for unlocking at the end.
        if (id == 3 || id == 10)
            withButton = true;
        if (id == 6 && _waitForSkip[5])
        {
            withButton = true;
            _firstUnmovable = true;
        }

        if (Application.loadedLevelName.Contains("01_3x3"))
        {
            PlayAnimation(id);
        }

        if (withButton)
        {
            _button.SetActive(true);
            _darkenPlate.SetActive(true);
            ButtonSprite = _button.GetComponent<Image>();
            DarkenSprite = _darkenPlate.GetComponent<Image>();
            ButtonSprite.color = new Color(ButtonSprite.color.r, ButtonSprite.color.g, ButtonSprite.color.b, 0f);
            // Only id 3 starts the plate from transparent; other ids fade it from its current
            // alpha toward half of tmpA.
            if (id == 3)
                DarkenSprite.color = new Color(DarkenSprite.color.r, DarkenSprite.color.g, DarkenSprite.color.b, 0f);
            buttonColor = new Color(ButtonSprite.color.r, ButtonSprite.color.g, ButtonSprite.color.b, tmpA);
            DarkenColor = new Color(DarkenSprite.color.r, DarkenSprite.color.g, DarkenSprite.color.b, tmpA / 2f);
            print("dd");
        }

        _ShowedSprite.color = new Color(_ShowedSprite.color.r, _ShowedSprite.color.g, _ShowedSprite.color.b, 0f);
        Color tmpColor = new Color(_ShowedSprite.color.r, _ShowedSprite.color.g, _ShowedSprite.color.b, tmpA);
        // Each frame lerps the current color toward opaque by lerpTime, which grows by deltaTime /
        // showSpeed up to 0.5; with showSpeed 5, the fade in lasts 2.5 seconds.
        while (lerpTime < 0.5f && !_stop)
        {
            _ShowedSprite.color = Color.Lerp(_ShowedSprite.color, tmpColor, lerpTime);
            if (withButton)
            {
                DarkenSprite.color = Color.Lerp(DarkenSprite.color, DarkenColor, lerpTime);
            }
            lerpTime += Time.deltaTime / showSpeed;            
            yield return null;
        }
        _button.GetComponent<Animator>().SetTrigger("Animate");
        lerpTime = 0f;
        float showTime = Time.time;
        // Holds the hint until HideCurrentInfo, a later request with waitForSkip false, or
        // CloseInfoPanel clears the wait; hints shown without a wait pass straight through.
        while (_waitForSkip[id - 1] && !_stop)
        {
            yield return null;
        }                

        tmpA = 0f;
        tmpColor = new Color(_ShowedSprite.color.r, _ShowedSprite.color.g, _ShowedSprite.color.b, tmpA);
        if (withButton)
        {
            buttonColor = new Color(ButtonSprite.color.r, ButtonSprite.color.g, ButtonSprite.color.b, tmpA);
            DarkenColor = new Color(DarkenSprite.color.r, DarkenSprite.color.g, DarkenSprite.color.b, tmpA);
        }
        lerpTime = 1f;
        _button.GetComponent<Animator>().ResetTrigger("Animate");
        _button.gameObject.SetActive(false);
        // The fade out runs lerpTime from 1 down to 0.7, which takes 1.5 seconds at showSpeed 5.
        // Each frame moves the color (1 - lerpTime) of the way to transparent, so the alpha need
        // not reach zero before the object is deactivated.
        while (lerpTime > 0.7 && !_stop)
       {
            _ShowedSprite.color = Color.Lerp(tmpColor, _ShowedSprite.color, lerpTime);
            if (withButton)
            {
                ButtonSprite.color = Color.Lerp(buttonColor, ButtonSprite.color, lerpTime);
                if(id == 10 || id == 6)
                DarkenSprite.color = Color.Lerp(DarkenColor, DarkenSprite.color, lerpTime);
            }
            lerpTime -= Time.deltaTime / showSpeed;

            yield return null;
        }
        // Undoes the locks that Start set on the second level but keeps the named start piece
        // locked. It also turns ApexOff off and records Tutorial2LvLDone so Start skips the lock
        // next time.
        if (id == 6 && _firstUnmovable)
        {
            _firstUnmovable = false;
            PublicStatics.ApexOff = false;
            swipeBox[] swipe = GameObject.FindGameObjectWithTag("GameBoard").GetComponentsInChildren<swipeBox>();

            foreach (swipeBox s in swipe)
            {
                if (s.transform.parent.name != "WALL Right")
                {
                    if (s.gameObject.tag == "Platform" || (s.gameObject.tag == "NotWalkable" && !s.gameObject.name.Contains("static")) )
                        s.unMovable = false;
                }
                if (s.gameObject.name == "klocekXZ -chapter1 -start")
                {
                    s.unMovable = true;
                }
            }
            PlayerPrefs.SetInt("Tutorial2LvLDone",1);
        }

            if (id == 10)
            {
                _button.SetActive(false);
                _darkenPlate.SetActive(false);
            }          
        _showedSpriteGameObject.SetActive(false);

        _isShowing = false;

        // Removing this id before PlayNext leaves the next waiting hint at the front of the queue.
        _actionList.Remove(id);

        if (_actionList.Count > 0)
            PlayNext();
        
        // After CloseInfoPanel the fades are cut short, so the alpha is forced to zero here.
        if (_stop)
            _ShowedSprite.color = new Color(_ShowedSprite.color.r, _ShowedSprite.color.g, _ShowedSprite.color.b, 0f);
    }

    private void PlayNext()
    {
        int nextId = _actionList[0];
        _actionList.Remove(nextId);
        GameObject[] objects = JapanTut ? _hints_JP : _hints;
        StartCoroutine(showSprite(objects[nextId - 1].GetComponent<SpriteRenderer>(), objects[nextId - 1], nextId));
    }

    private void PlayAnimation(int id)
    {
        // Runs only on 01_3x3 levels. Id 5 frees one named piece and plays tutorial animation 1;
        // id 4 turns ApexOff off and plays animation 2.
        switch (id)
        {
            case 5:
                GameObject.Find("klocekXZ -chapter1-tut1").GetComponent<swipeBox>().unMovable = false;
                _tutController.PlayTutorialAnimation(1);
                break;
            case 4:
                PublicStatics.ApexOff = false;
                _tutController.PlayTutorialAnimation(2);
                break;
        }
    }

    public void CloseInfoPanel()
    {
        // Empties the queue and sets _stop, which makes a running coroutine finish at once; hints
        // requested afterwards skip their fades and waits until OnEnable clears _stop.
        _button.GetComponent<Animator>().ResetTrigger("Animate");
        _button.gameObject.SetActive(false);
        _actionList.Clear();
        _stop = true;
    }
}
