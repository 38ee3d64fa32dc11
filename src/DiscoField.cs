/*
 * Runs one disco floor tile: it switches the tile's tag between Platform and NotWalkable, shows a
 * Papageno or Pamina step on the child "DiscoFieldSocket" through its material and animator bools,
 * and tracks a shuffle lock. Each frame, Update reads the DiscoTimeline and DiscoControler
 * singletons and clears step state when max time is reached, the timeline resets or a shuffle is
 * being prepared. ReleaseForShuffle or IsShuffle starts a shuffle, Update ends it after a random
 * delay, and LockAfterShuffle then marks the tile NotWalkable. Short-lived invisible colliders are
 * spawned above the tile and moved by a coroutine before they are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class DiscoField : MonoBehaviour {


    public enum Player{
	Papageno = 0,
	Pamina = 1,
    }
    
	
    /// <summary>
    /// Chooses which step material and animator bool EnableStepMaterial uses; it is set through
    /// PlayerNameField.
    /// </summary>
    private Player _playerField;

    #region private members
    private List<GameObject> _apexTemporaryColliders = new List<GameObject>();

    private bool _isShuffling;
    private bool _isWalkable;
    private bool _isStep;
    private bool _isMetafield;
    private bool _isCurrentActiveStep;

    private float _shuffleStartTime;
    /// <summary>
    /// Shuffle bounds in seconds; Update draws a new limit in this range every frame, so the
    /// shuffle ends between 0.08 and 0.8 s after it starts.
    /// </summary>
    private float _shuffleActiveMinTime = 0.08f;
    private float _shuffleActiveMaxTime = 0.8f;

    private bool _animateTemporaryColliders;

    GameObject _tmpCollider = null;

    /// <summary>
    /// Set in OnEnable from swipeBox; it makes Update return at once and makes ReleaseForShuffle
    /// skip its collider.
    /// </summary>
    bool isStaticField;

    /// <summary>
    /// Stays true from the max-time branch in Update until the unlock coroutine clears it, so that
    /// branch starts the coroutine only once.
    /// </summary>
    bool _unlockStepField;

    #endregion



    void OnEnable(){

        // Static tiles never set IsWalkable here, so they keep whatever tag they already had.
        if (!transform.GetComponent<swipeBox>().isDiscoStaticField)
        {
            IsWalkable = true;
        }
        else
        {
            isStaticField = true;
        }
 

        // Marks this tile as the meta field when the controller's meta field has the same instance
        // ID as this transform.
        if (DiscoControler.Instance._metaField.GetInstanceID() == transform.GetInstanceID())
        {
            _isMetafield = true;
            Debug.Log(transform.position);
        }
     

	
    }




    // Update is called once per frame
    void Update () {

        if (isStaticField)
        {
            return;
        }

        if (IsStep || IsCurrentActiveStep)
        {
            // Once max time is reached, both step flags are cleared and the visuals are hidden;
            // the return skips the rest of this frame's work.
            if (DiscoTimeline.Instance.MaxTimeIsReached && !_unlockStepField)
            {
                IsStep = false;
                IsCurrentActiveStep = false;
                _unlockStepField = true;
                StartCoroutine(UnlockStepFieldAfterPeriodOfTime());
                DisableStepMaterial();
                return;

            }
            


        }
	  
        // The temporary collider sinks 0.2 units per frame only while no shuffle is running and
        // the animate flag is set; otherwise the flag is cleared.
        if((_tmpCollider != null) && (!_isShuffling)){

            if (_animateTemporaryColliders)
            {
                _tmpCollider.transform.position += Vector3.down * 0.2f;
            }

        }
        else{

            _animateTemporaryColliders = false;
        }



        //set shuffling state to false
        if ( _isShuffling  && _shuffleStartTime + Random.Range (_shuffleActiveMinTime, _shuffleActiveMaxTime) < Time.time) {
            // Example: 0.5 s after the shuffle starts, a draw of 0.3 ends it, but a draw of 0.7
            // lets it run another frame.
            IsShuffle = false;
        }




        if (_isCurrentActiveStep){

            // A timeline reset or a pending shuffle clears the step that is currently active.
            if (DiscoTimeline.Instance.resetTimeline || DiscoControler.Instance.PrepareForShuffle){
                IsStep = false;
                DisableStepMaterial();
            }
        }
    }


    private IEnumerator UnlockStepFieldAfterPeriodOfTime()
    {

        yield return new WaitForSeconds(0.2f);
        // After 0.2 s the tile becomes movable again, unless LockerCube reports the player on it;
        // then it stays unmovable and _unlockStepField stays true.
        if (!gameObject.GetComponent<LockerCube>()._playerStandsOnMe)
        {
            GetComponent<swipeBox>().unMovable = false;
        }else
        {
            GetComponent<swipeBox>().unMovable = true;
            yield break;
        }
        _unlockStepField = false;
    }

    void OnTriggerEnter(Collider other)
    {
        // Touching a GOAL-tagged collider marks the tile as meta field, and OnTriggerExit clears
        // it again.
        if (other.tag == "GOAL")
        {
            _isMetafield = true;
        }

    }


    
    void OnTriggerExit(Collider other)
    {

        if (other.tag == "GOAL")
        {
            _isMetafield = false;
        }
    }

    #region SHUFFLE
    public bool IsShuffle{

        set{

            // True makes the tile walkable, starts the timer and shows the locked material without
            // spawning a collider; false hides that material only if the tile is walkable.
            _isShuffling = value;

            if(value){
		
                IsWalkable = true;

                _shuffleStartTime = Time.time;

                EnableNotWalkableMaterial(false);
		
                return;
		
            }
            else if(IsWalkable){

                DisableNotWalkableMaterial();

                return;
	    }
	}
	get{
	    
	    return  _isShuffling;
	}

    }
    
    
    public void LockAfterShuffle(){//this is called after Papageno has Finished his shuffle

        // Passing true also spawns a collider tagged NotWalkableMovable, which StartToggleMove
        // moves after 0.5 s.
        IsWalkable = false;
        EnableNotWalkableMaterial(true);
 
   

    }
    public void ReleaseForShuffle(){

        // This sets _isShuffling directly rather than through IsShuffle, so no locked material is
        // shown; a tile that is neither a step nor static gets a Platform collider that moves
        // after 0.1 s.
        if(!IsStep && !isStaticField){
            CreateTemporaryApexCollider(transform.position, "Platform");
	}
	
	IsWalkable = true;
	_isShuffling = true;

	_shuffleStartTime = Time.time;
  
    }


    /// <summary>
    /// Starts underneath field.
    /// </summary>
    /// <param name="waitTime">Wait time.</param>
    IEnumerator StartToggleMove(float waitTime){

	GameObject _collider = _tmpCollider;

	yield return new WaitForSeconds(waitTime);


	// The collider starts 1.6 above the tile; it drops to tile height, rises again a frame later,
	// drops again, and is destroyed 0.1 s after that.
	_collider.transform.position -= Vector3.up * 1.6f;

	yield return new WaitForEndOfFrame();

	_collider.transform.position += Vector3.up * 1.6f;

	yield return new WaitForEndOfFrame();

	_collider.transform.position -= Vector3.up * 1.6f;

	GameObject.Destroy(_collider, 0.1f);

    yield break;
    
    }//END START TOGGLE
    #endregion



    public bool IsWalkable{
	set{

	    // Walkability is exposed to other objects only through the tag.
	    _isWalkable = value;

	    if(!_isWalkable){

		gameObject.tag = "NotWalkable";

	    }else{

		gameObject.tag = "Platform";
	    }
	}
        get{
	    return _isWalkable;
	}
    }


    public bool IsStep{
	set{

            // Clearing after max time unlocks movement and hides the visuals. Setting true shows
            // this player's step, locks movement and makes the tile walkable. Clearing earlier
            // calls ActivateStepMaterial, which marks the tile as the current active step.
            if (!value && DiscoTimeline.Instance.MaxTimeIsReached)
            {
                _isStep = value;
                GetComponent<swipeBox>().unMovable = false;
                DisableStepMaterial();

            }else{

                _isStep = value;

                if (_isStep)
                {
                    EnableStepMaterial();
                    GetComponent<swipeBox>().unMovable = true;
                    IsWalkable = true;
                }else
                {
                    ActivateStepMaterial();
                }

            }

	}
	get{
	    return _isStep;
	}


    }


    public bool IsMetaField{
	
	set{

	    _isMetafield = value;

	}
	get{

	    return _isMetafield;
	}
    }

    public bool IsCurrentActiveStep{

	set{

            // Clearing after max time also clears _isStep and unlocks movement, matching the
            // IsStep setter.
            if (!value && DiscoTimeline.Instance.MaxTimeIsReached)
            {
                _isStep = value;
                GetComponent<swipeBox>().unMovable = false;
                DisableStepMaterial();
                _isCurrentActiveStep = false;


            }else
            {
                _isCurrentActiveStep = value;
            }
	}

	get{

	    return _isCurrentActiveStep;
	}

    }

    public Player PlayerNameField{
	set{
	    _playerField = value;
	}
	get{
	    return _playerField;
	}
    }



    #region NORMAL STEP FIELD INTERFACE FUNCTIONS
    void EnableStepMaterial(){
	
	if(_playerField == Player.Papageno){
	    transform.FindChild("DiscoFieldSocket").GetComponent<Renderer>().material = Resources.Load("Materials/discoPapagenoStepField") as Material;
	    transform.FindChild("DiscoFieldSocket").GetComponent<Animator>().SetBool("PlayPapageno", true);

	}
	
	
	if(_playerField == Player.Pamina){
	    transform.FindChild("DiscoFieldSocket").GetComponent<Renderer>().material = Resources.Load("Materials/discoPaminaStepField") as Material;
	    transform.FindChild("DiscoFieldSocket").GetComponent<Animator>().SetBool("PlayPamina", true);

	}
	
	// The renderer is enabled and the layer is set even when _playerField matches neither branch.
	transform.FindChild("DiscoFieldSocket").GetComponent<Renderer>().enabled = true;
        transform.FindChild("DiscoFieldSocket").gameObject.layer = 9;

    }//end EnableStep



    void ActivateStepMaterial(){

        transform.FindChild("DiscoFieldSocket").GetComponent<Animator>().SetBool("Active", true);

          _isCurrentActiveStep = true;

    }

    public void DisableStepMaterial(){

        // All three animator bools are reset so that neither step animation nor the active
        // animation stays on.
        transform.FindChild("DiscoFieldSocket").GetComponent<Animator>().SetBool("PlayPapageno", false);
        transform.FindChild("DiscoFieldSocket").GetComponent<Animator>().SetBool("PlayPamina", false);
        transform.FindChild("DiscoFieldSocket").GetComponent<Animator>().SetBool("Active", false);
        transform.FindChild("DiscoFieldSocket").GetComponent<Renderer>().enabled = false;
        transform.FindChild("DiscoFieldSocket").GetComponent<Renderer>().material = null;

        _isCurrentActiveStep = false;

    }
    #endregion

    #region MATERIAL INTERFACE FUNCTIONS
    void EnableNotWalkableMaterial(bool _lockApexFields){

	transform.FindChild("DiscoFieldSocket").GetComponent<Renderer>().material = Resources.Load("Materials/discoLockedField") as Material;
        
	transform.FindChild("DiscoFieldSocket").GetComponent<Renderer>().enabled = true;


	if(_lockApexFields){
        
	    CreateTemporaryApexCollider(transform.position, "NotWalkableMovable");
	}

    }



    void DisableNotWalkableMaterial(){

	// A step tile keeps its renderer, so ending a shuffle does not hide the step visuals.
	if (!_isStep) {

	    transform.FindChild("DiscoFieldSocket").GetComponent<Renderer>().enabled = false;
	    
	    transform.FindChild("DiscoFieldSocket").GetComponent<Renderer>().material = null;
	}

    }


    #endregion


    

   

    #region CREATE APEX COLLIDERS
    /// <summary>
    /// Creates the temporary apex collider. An invisible GO on top, which might prevent us from landing others.
    /// </summary>
    void CreateTemporaryApexCollider(Vector3 _position, string _tag){

	GameObject _apexCollider = new GameObject();
	_apexCollider.name = "DiscoTmp";
	_apexCollider.tag = _tag;	
	_apexCollider.transform.position = _position;
	_apexCollider.AddComponent<BoxCollider>();
	// With gravity off and isKinematic set, the Rigidbody lets only code move the collider.
	_apexCollider.AddComponent<Rigidbody>();
	_apexCollider.GetComponent<Rigidbody>().useGravity = false;
	_apexCollider.GetComponent<Rigidbody>().isKinematic = true;

	// Only the newest collider is kept in _tmpCollider; each StartToggleMove moves and destroys the
	// one made for it, so a second call before the first finishes leaves no collider behind.
	_tmpCollider = _apexCollider;

	// Spawned 1.6 units above the given position, the same offset StartToggleMove later removes.
	_tmpCollider.transform.position += Vector3.up * 1.6f;

	
	// Platform colliders start moving after 0.1 s; all other tags wait 0.5 s.
	if (_tag == "Platform") {
	    StartCoroutine(StartToggleMove(0.1f));
	} else {
	    StartCoroutine(StartToggleMove(0.5f));
	}
    }
    


    #endregion


}//end class
