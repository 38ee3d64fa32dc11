/*
 * Shows a blinking marker on the grid cell under the player's controlled character while that
 * character is the selected unit, idle and not standing on a button. Awake finds the game
 * controller by tag, turns the feature off when a SNAKE-tagged object exists, and picks the
 * animator bool to drive from the root object's name. Update snaps the controller's position to
 * odd integer x and z and raises the chosen bool, clearing the other bool so only one blink runs.
 */
using UnityEngine;
using System.Collections;

public class currentFieldPointer : MonoBehaviour
{
    public Transform fieldPointer;
    private float _lastUnit;
    private bool _pointerIsMine;
    private bool _hasUnitChange;
    private bool _deployFieldPointerAnimation;
    private bool _leftTrigger;
    private Vector3 _fieldPosition;
    private PlayerControllerScript playerController;
    private PlayerSwitcher playerSwitcher;
    private Animator anim;
    private bool isSnakeLvl;
    private GameControler gc;
    private Vector3 roundedVector;
    private string animBoolName;
    private string otherBoolName;
    public bool isOnAButton;
    [SerializeField] GameObject PlayerBlock;
    private Animator _materialParentAnimator;

    // Use this for initialization
    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();
        GameObject snake = GameObject.FindGameObjectWithTag("SNAKE");
        if(snake != null)
        {
            isSnakeLvl = true;

        }
        if(transform.root.name.Contains("TAMINO")){
            animBoolName = "blink";
            otherBoolName = "blink_Papageno";
            _materialParentAnimator = transform.root.FindChild("Tamino_v2").GetComponent<Animator>();
        }
        else if(transform.root.name.Contains("PAPAGENO")){
            animBoolName = "blink_Papageno";
            otherBoolName = "blink";
            _materialParentAnimator = transform.root.FindChild("papageno_mdl:papageno").GetComponent<Animator>();
        }
        else if(transform.root.name.Contains("PAMINA")){
            animBoolName = "blink_Papageno";
            otherBoolName = "blink";
            _materialParentAnimator = transform.root.FindChild("pamina_03_0019:pamina").GetComponent<Animator>();
        }
    }

    void Start()
    {
        // GetComponentInParent checks this object first and then its ancestors, so each lookup
        // finds the nearest matching component up the hierarchy.
        playerSwitcher = GetComponentInParent<Transform>().GetComponentInParent<PlayerSwitcher>();
        playerController = GetComponentInParent<Transform>().GetComponentInParent<PlayerControllerScript>();
        anim = fieldPointer.GetComponent<Animator>();
        // If this character is already selected at start, the pointer appears half a second later
        // through WaitForDeploy.
        if (playerSwitcher.UnitQueue == PublicStatics.unit && isSnakeLvl == false)
        {
            StartCoroutine(WaitForDeploy());
        }
        _lastUnit = PublicStatics.unit;
    }
	

	void Update () {
        if (playerSwitcher.UnitQueue == PublicStatics.unit && isSnakeLvl == false && gc.HasLevelEnded == false && PlayerBlock.activeSelf == true)
        {
            // An idle controller recomputes the cell and requests the blink every frame; standing
            // on a button cancels any request, including one set by WaitForDeploy.
            if (playerController.IsActive == false && isOnAButton == false)
            {
                _deployFieldPointerAnimation = true;
                GetroundedVec(playerController.transform.position);
            }
            else if (isOnAButton == true)
            {
                _deployFieldPointerAnimation = false;
            }
            if (_deployFieldPointerAnimation)
            {
                fieldPointer.transform.position = roundedVector + Vector3.up * 0.015f;
                anim.SetBool(otherBoolName, false);
                anim.SetBool(animBoolName, true);
                // The request is used up here, so the blink stays on only while something sets the
                // flag again each frame.
                _deployFieldPointerAnimation = false;
            }
            else
            {
                anim.SetBool(animBoolName, false);
            }
        }
	}

    private bool IsOdd(int value)
    {
        return value % 2 != 0;
    }

    /// <summary>
    /// For example, -2.3 rounds to -2, which is above -2.3, so it becomes -3; IsOdd compares with
    /// zero rather than one, so negative odd values count as odd.
    /// </summary>
    private int GetRoundedOdd(float value)
    {
        int newVal = (int)System.Math.Round(value, 0);
        if(IsOdd(newVal) == false)
        {
            if (newVal > value)
            {
                newVal--;
            }
            else
            {
                newVal++;
            }
        }
        return newVal;
    }

    private void GetroundedVec(Vector3 _pointToMove)
    {
        // The y comes from this object, not the controller, so the marker keeps its own height.
        roundedVector = new Vector3(GetRoundedOdd(_pointToMove.x), transform.position.y, GetRoundedOdd(_pointToMove.z));
    }

    public void DisableFieldPointer()
    {
        if (fieldPointer)
        {
            fieldPointer.gameObject.SetActive(false);
        }
    }

    IEnumerator WaitForDeploy()
    {
        yield return new WaitForSeconds(0.5f);
        _deployFieldPointerAnimation = true;
    }
}
