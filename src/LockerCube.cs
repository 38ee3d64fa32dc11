/*
 * Stops a swipe box cube from being swiped while players are on it by driving its swipeBox
 * unMovable flag through the _LockSwiping property. Trigger enter and exit events add and remove
 * players in a list with a matching counter, and unlocking is refused until that count returns to
 * zero. Inactive players are held as pending and confirmed in Update once the cube lines up with
 * them. On disco step fields, the matching character starts DiscoDelay, which waits for the player
 * to centre and then hands the field to the parent DiscoControler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LockerCube : MonoBehaviour {
    /// <summary>
    /// Set while at least one tracked player counts as standing here and cleared only when the
    /// counter drops to zero; while it is set, the _LockSwiping setter ignores unlock requests.
    /// </summary>
    public bool _playerStandsOnMe;
    /// <summary>
    /// Set when a player arrives and cleared by TimeLock; Update only lets a time lock expire once
    /// both this flag and _playerStandsOnMe are false.
    /// </summary>
    private bool _playerStepOnMe;

    private swipeBox _swipeComponent;
    /// <summary>
    /// Pending arrival of an inactive player: _playerPosition and _blockingObject record where it
    /// entered, and Update turns it into a stand once the cube lines up with that position.
    /// </summary>
    private bool _block = false;
    private Vector3 _playerPosition;
    private string thisBlockName;
    private BoxCollider box;
    private PlayerControllerScript _playerControllerScirpt;
    private bool _willUnlockFieldAfterPlayerClimb = false;
    private bool _lockTimeSet = false;
    private float _lockTimeStart;
    private Transform button;
    private GameObject _blockingObject;
    /// <summary>
    /// Kept in step with _PlayersOnBlock, changing by one on each add or remove of a distinct
    /// player object, so a repeated enter event does not count the same player twice.
    /// </summary>
    private int _noPlayersOnMe = 0;
    private List<GameObject> _PlayersOnBlock = new List<GameObject>();
    /// <summary>
    /// Set when the matching character enters a disco step field; DiscoDelay checks it after
    /// waiting, so an exit in between stops the field being handed to DiscoControler.
    /// </summary>
    private bool _hasEnterdOnDiscoSafeField = false;

    /// <summary>
    /// Seconds after level load before TimeLock is allowed to lock anything.
    /// </summary>
    private float _startCollideAfterLevelLoads = 1.5f;

    /// <summary>
    /// Caches the swipeBox and keeps a child tagged Button only if that child is active; with
    /// several tagged children, the last one visited decides. With no active button, OnTriggerExit
    /// takes the branch that reacts to the Czujka collider instead.
    /// </summary>
    void Awake()
    {
        _swipeComponent = GetComponent<swipeBox>();
        _block = false;
        thisBlockName = gameObject.name;
        _lockTimeStart = Time.time;
        bool hasButton = false;
        foreach (Transform child in transform)
        {
            if (child.CompareTag("Button"))
            {
                button = child;
                hasButton = true;
                if (!button.gameObject.activeSelf)
                {
                    hasButton = false;
                }
            }
        }
        if (!hasButton)
        {
            button = null;
        }
    }

    /// <summary>
    /// In a level whose name contains 01_3x3, the component removes itself unless the Tutorial4Done
    /// pref is 1, so none of this locking runs on that cube there.
    /// </summary>
    void OnEnable()
    {
        if(Application.loadedLevelName.Contains("01_3x3") && PlayerPrefs.GetInt("Tutorial4Done") != 1 )
        {
            Destroy(this);
        }
    }


    /// <summary>
    /// Only the Czujka collider counts, and static platforms and the WINDA object are skipped. A
    /// climbing player is ignored; an active one counts as standing at once and locks swiping,
    /// while an inactive one is only recorded through _block for Update to resolve.
    /// </summary>
    void OnTriggerEnter(Collider otherObject)
    {
        if (otherObject.name == "Czujka" && this.gameObject.tag != "StaticPlatform" && this.gameObject.name != "WINDA")
        {
            PlayerControllerScript _playerControllerScirpt = otherObject.gameObject.GetComponentInParent<PlayerControllerScript>();

            // MonostatosControllerScript controllers also get this cube's swipeBox passed to their
            // patrol.
            if (_playerControllerScirpt is MonostatosControllerScript)
            {
                ((MonostatosControllerScript)_playerControllerScirpt).Patrol.Patrol.SwipeBox = GetComponent<swipeBox>();
            }

            if (!_playerControllerScirpt.IsClimbing)
            {
                if (_playerControllerScirpt.IsActive)
                {
                    
                    _playerStandsOnMe = true;
                    // The parent of the Czujka collider is the player object kept in the list.
                    if (!_PlayersOnBlock.Contains(otherObject.transform.parent.gameObject))
                    {
                        _PlayersOnBlock.Add(otherObject.transform.parent.gameObject);
                        _noPlayersOnMe++;
                    }
                    _playerStepOnMe = true;
                    _LockSwiping = true;
                    // On disco fields the counters and lock above are already set; a static disco
                    // field stops here.
                    if (GetComponent<DiscoField>())
                    {
                        if (GetComponent<swipeBox>().isDiscoStaticField)
                        {
                            return;
                        }
                        if (GetComponent<DiscoField>().IsStep)
                        {
                            if (GameCenterManagerScript.Instance)
                            {
                                GameCenterManagerScript.Instance.Achieved(21);
                            }

                            // When this field is within 1.9 units of the finish collider's root,
                            // it flags the mate field on FinishCollider.
                            if (Vector3.Distance(this.transform.position, FinishCollider.Instance.transform.root.transform.position) < 1.9f)
                            {
                                FinishCollider.Instance._mateFieldIsDiscoSafeField = true;
                            }

                            // The attribute value picks the character: 2 may only claim a Papageno
                            // field and 4 only a Pamina field. This only happens while no shuffle
                            // is being prepared.
                            switch (otherObject.transform.root.GetComponent<Apex.Units.UnitComponent>().attributes.value)
                            {
                                case (int)ApexTypes.Papageno:
                                    if (GetComponent<DiscoField>().PlayerNameField == DiscoField.Player.Papageno && !transform.parent.GetComponent<DiscoControler>().PrepareForShuffle)
                                    {
                                        _hasEnterdOnDiscoSafeField = true;
                                        StartCoroutine(DiscoDelay(otherObject));
                                    }
                                    break;
                                case (int)ApexTypes.Pamina:
                                    if (GetComponent<DiscoField>().PlayerNameField == DiscoField.Player.Pamina && !transform.parent.GetComponent<DiscoControler>().PrepareForShuffle)
                                    {
                                        _hasEnterdOnDiscoSafeField = true;
                                        StartCoroutine(DiscoDelay(otherObject));
                                    }
                                    break;
                            }
                        }
                    }
                    
                }
                else
                {
                    _playerPosition = otherObject.transform.position;
                    _blockingObject = otherObject.transform.parent.gameObject;
                    _block = true;
                }
            }
        }
    }

    /// <summary>
    /// Blocks player movement, then polls once per frame until the player's horizontal distance to
    /// this cube, ignoring y, is at most 0.3, keeping the box unmovable meanwhile. If the distance
    /// grows past 1.5, it quits without restoring CanPlayerMove. For example, a player 0.8 away
    /// keeps it polling, while a player 0.2 away lets it register this field and start the
    /// timeline.
    /// </summary>
    IEnumerator DiscoDelay(Collider _other)
    {
        DiscoControler.Instance.CanPlayerMove = false;

        while (Vector3.Distance(new Vector3(this.transform.position.x, 0, this.transform.position.z), new Vector3(_other.transform.position.x, 0, _other.transform.position.z)) > 0.3f)
        {
            _swipeComponent.unMovable = true;
            if (Vector3.Distance(new Vector3(this.transform.position.x, 0, this.transform.position.z), new Vector3(_other.transform.position.x, 0, _other.transform.position.z)) > 1.5f)
            {
                yield break;
            }
            yield return 0;
        }
        yield return new WaitForSeconds(0);

        // Checked after the wait because OnTriggerExit clears this flag if the player left the
        // step field in the meantime.
        if (_hasEnterdOnDiscoSafeField)
        {
            transform.parent.GetComponent<DiscoControler>().PlayerSafeFieldObject = this.transform;
            transform.parent.GetComponent<DiscoControler>().PlayerSteppedOnSafeField = _other.transform.root;
            transform.parent.GetComponent<DiscoControler>().PrepareForShuffle = true;
            GameObject.FindGameObjectWithTag("Canvas1").GetComponentInChildren<DiscoTimeline>().StartTimeline = true;
        }
    }

    /// <summary>
    /// Leaving a disco step field through ColliderFieldEnter re-enables player movement and returns
    /// early, leaving the box unmovable. Otherwise only colliders whose attached rigidbody carries
    /// a PlayerControllerScript matter, and the branch taken depends on whether the player is
    /// climbing and whether the cube has a button.
    /// </summary>
    void OnTriggerExit(Collider otherObject)
    {
        if (GetComponent<DiscoField>() && otherObject.transform.name == "ColliderFieldEnter")
        {
            if (GetComponent<swipeBox>().isDiscoStaticField)
            {
                return;
            }
            if (this.GetComponent<DiscoField>().IsStep)
            {
                _hasEnterdOnDiscoSafeField = false;
                DiscoControler.Instance.CanPlayerMove = true;
                _swipeComponent.unMovable = true;
                return;
            }
        }


        PlayerControllerScript _playerScript = otherObject.attachedRigidbody == null ? null : otherObject.attachedRigidbody.GetComponent<PlayerControllerScript>();

        if (_playerScript != null && !_playerScript.IsClimbing)
        {
            // With a button, colliders named PlayerBlockBlock are ignored, and a player is
            // released only once the swipeBox reports it more than 1.5 from its closest ray; the
            // unlock still goes through the setter's checks.
            if (button != null)
            {
                if (otherObject.transform.name != "PlayerBlockBlock")
                {
                    if (_swipeComponent.getDistToClosestRay(otherObject.transform.position) > 1.5f)
                    {
                        if (_PlayersOnBlock.Contains(otherObject.transform.parent.gameObject))
                        {
                            _PlayersOnBlock.Remove(otherObject.transform.parent.gameObject);
                            _noPlayersOnMe--;
                        }
                        if (_noPlayersOnMe == 0)
                        {
                            _playerStandsOnMe = false;
                        }

                        _LockSwiping = false;
                    }

                }
            }
            else
            {
                // Without a button, only the Czujka collider changes the count, but any
                // non-climbing exit that reaches the end tries to unlock.
                if (otherObject.transform.name == "Czujka")
                {
                    if (GetComponent<DiscoField>() != null)
                    {
                        // A disco step field returns before the count is updated.
                        if (GetComponent<DiscoField>().IsStep)
                        {
                            _hasEnterdOnDiscoSafeField = false;
                            DiscoControler.Instance.CanPlayerMove = true;
                            return;
                        }
                    }
                    if (_PlayersOnBlock.Contains(otherObject.transform.parent.gameObject))
                    {
                        _PlayersOnBlock.Remove(otherObject.transform.parent.gameObject);
                        _noPlayersOnMe--;
                    }
                    if (_noPlayersOnMe == 0)
                    {
                        _playerStandsOnMe = false;
                    }
                }
                _LockSwiping = false;
            }
        }
        else if (_playerScript != null && _playerScript.IsClimbing)
        {
            if (_PlayersOnBlock.Contains(otherObject.transform.parent.gameObject))
            {
                _PlayersOnBlock.Remove(otherObject.transform.parent.gameObject);
                _noPlayersOnMe--;
            }
            if (_noPlayersOnMe == 0)
            {
                _playerStandsOnMe = false;
            }
        }
    }

    void Update()
    {
        if (_willUnlockFieldAfterPlayerClimb && !_playerControllerScirpt.IsClimbing)
        {
            _LockSwiping = false;
            _willUnlockFieldAfterPlayerClimb = false;
        }

        // The pending player counts as reached when the cube lines up with the recorded position
        // on either the x or the z axis within 0.5. For example, cube x 2.3 against player x 2.0
        // is enough even if z is far apart.
        if (_block)
        {
            if (Mathf.Abs(transform.position.z - _playerPosition.z) < 0.5f || Mathf.Abs(transform.position.x - _playerPosition.x) < 0.5f)
            {
                if (!_PlayersOnBlock.Contains(_blockingObject))
                {
                    _PlayersOnBlock.Add(_blockingObject);
                    _noPlayersOnMe++;
                }
                _playerStandsOnMe = true;
                _playerStepOnMe = true;
                _LockSwiping = true;
                _block = false;
                _blockingObject = null;
                _playerPosition = Vector3.zero;
            }

        }
        // A lock from TimeLock ends 0.5 seconds after it started, but only once no player stands
        // on or has stepped onto the cube. For example, a lock started at 10.0 is released on the
        // first frame after 10.5 where both flags are false.
        if (_LockSwiping && _lockTimeSet)
        {
            if (!_playerStandsOnMe && !_playerStepOnMe)
            {
                if (_lockTimeStart + 0.5f < Time.time)
                {
                    _LockSwiping = false;
                    _lockTimeSet = false;
                }
            }
        }
    }
    #region Public methods
    public void Lock()
    {
        _LockSwiping = true;
    }

    /// <summary>
    /// Starts a timed lock only while swiping is unlocked and more than
    /// _startCollideAfterLevelLoads seconds have passed since load. It clears _playerStepOnMe so
    /// that Update can expire the lock.
    /// </summary>
    public void TimeLock()
    {
        if (!_LockSwiping)
        {
            if (_startCollideAfterLevelLoads < Time.timeSinceLevelLoad)
            {
                _LockSwiping = true;
                _lockTimeStart = Time.time;
                _lockTimeSet = true;
                if (_playerStepOnMe)
                {
                    _playerStepOnMe = false;
                }
            }
        }
    }

    public void UnLock()
    {
        _LockSwiping = false;
    }

    /// <summary>
    /// In effect this unlocks only when _playerStandsOnMe is false, because the setter also ignores
    /// unlock requests while that flag is set.
    /// </summary>
    public void UnLockWithPlayerCheck()
    {
        if (!_playerStandsOnMe || !_playerStepOnMe)
        {
            _LockSwiping = false;
        }
    }

    public bool IsPlayerStandsOnMe
    {
        get { return _playerStandsOnMe; }
    }

    public bool HasPlayerStepOnMe
    {
        get { return _playerStepOnMe; }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Wraps swipeBox.unMovable. Without a swipeBox it reads as locked and ignores writes. Locking
    /// always writes through, while unlocking is dropped if a player stands here or if a
    /// SnakeAttackOnCube component marks this cube as a safe field.
    /// </summary>
    private bool _LockSwiping
    {
        get
        {
            if (_swipeComponent != null)
            {
                return _swipeComponent.unMovable;
            }
            return true;
        }
        set
        {
            if (_swipeComponent != null)
            {
                if (!value)
                {
                    if (!_playerStandsOnMe)
                    {
                        if(GetComponent<SnakeAttackOnCube>())
                        {
                            if(!GetComponent<SnakeAttackOnCube>().SafeField)
                            {
                                _swipeComponent.unMovable = value;
                            }
                        }
                        else
                        {
                            _swipeComponent.unMovable = value;
                        }
                    }
                }
                else
                {
                    _swipeComponent.unMovable = value;
                }
            }
        }
    }
    #endregion
}
