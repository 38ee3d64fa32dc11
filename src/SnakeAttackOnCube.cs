/*
 * Makes a swipeable field a refuge from the snake: a field marked safe takes the safe material and
 * locks swiping once its swipeBox snaps, and the player stepping onto it releases the snake.
 * SetEnv must run before Update or the SafeField setter, since it supplies the materials, marker
 * and swipe component. Swiping stays locked while the player's sensor or a lock collider is inside
 * the trigger.
 */
using UnityEngine;
using System.Collections;

public class SnakeAttackOnCube : MonoBehaviour {


	public int safeFieldNo;

	public bool isLastField;


	GameObject _snakeObject;
	
	Material _safeFieldMaterial;	

	Material _standardFieldMaterial;

	swipeBox _swipeComponent;

	MarkerScript _marker;

	bool _willBeSafeFieldTillSnap, _isSafeField, _playerStandsOnMe, _snakeIsReleased;

	float _safeFieldlId;

	GameControler gc;

	void Awake(){
				

		gc = GameObject.FindGameObjectWithTag("Canvas1").
			GetComponent<GameControler>();
	}

	public void  SetEnv(GameObject snakeObject ){





		_safeFieldMaterial = Resources.Load ("Materials/SafeField") as Material;

		_standardFieldMaterial = Resources.Load ("Materials/walkable_platform_chapter2") as Material;

		_snakeObject = snakeObject;

		_swipeComponent = gameObject.GetComponent<swipeBox> ();

		_marker = snakeObject.GetComponentInChildren<MarkerScript>();


	}


	void Update () {
		// The safe look waits for swipeBox to report snap, so a field marked safe mid-swipe
		// changes only once it settles; clearing the flag makes this run once.
		if (_willBeSafeFieldTillSnap && GetComponent<swipeBox>().snap) {
				transform.GetChild (0).GetComponentInChildren<Renderer> ().material = _safeFieldMaterial;
				_LockSwiping = true;
				_willBeSafeFieldTillSnap = false;
				_marker.AttachTo (transform);
				_marker.Show ();
		}

		if (IsPlayerOnThisField) {
				_LockSwiping = true;
		}
	}

	void OnTriggerEnter (Collider otherObject)
	{

		if (otherObject.name == "Czujka") {
				_playerStandsOnMe = true;
				_LockSwiping = true;
			if (_isSafeField 
			    && 
			    !_snakeObject.GetComponent<SnakeControl>().ISnakeOnCutscenePath
			) {
				
				// _snakeIsReleased stops repeated entries from releasing the snake again; on exit
				// it is reset only if the field is no longer safe.
				if(		
				!_snakeObject.GetComponent<SnakeAttackTimer>().ElapsedTimeHasReachEnd
				&&
				!_snakeIsReleased
				){

					_snakeObject.GetComponent<SnakeControl>().SnakeReleasedFromSafefield = true;

					_snakeObject.GetComponent<SnakeControl>().ReleaseSnake = true;

					_snakeIsReleased = true;
				}

				if(isLastField)
				{

					// On the last safe field the player faints after one second and the level
					// succeeds a second later.
					StartCoroutine(PlayerIsFainting(otherObject));

				}
			}

		}

		if (otherObject.name == "LockCollider") {
				_LockSwiping = true;
		}
	}

	void OnTriggerExit (Collider otherObject)
	{
		if (otherObject.name == "Czujka") {
			_LockSwiping = false;
			_playerStandsOnMe = false;
				if (!_isSafeField && _snakeIsReleased) {
						_snakeIsReleased = false;
				}

		}

		if (otherObject.name == "LockCollider") {
			_LockSwiping = false;
		}
	}

	public bool IsPlayerOnThisField{
		get{ return _playerStandsOnMe;}
	}


	public bool SafeField{
		get{ return _isSafeField;}
		set{ _isSafeField = value;
				if (value) {
						_willBeSafeFieldTillSnap = true;
				}
				// Turning safety off restores the standard material, unlocks swiping and hides the
				// marker.
				if (!value) {
					_willBeSafeFieldTillSnap = false;
					transform.GetChild (0).GetComponentInChildren<Renderer> ().material = _standardFieldMaterial;
					_LockSwiping = false;
					_marker.Hide();
				}
		     }
	}



	public void SnakeHasReachedMeAndDestroy(){
		swipeBox swipeComponent = gameObject.GetComponent<swipeBox>();
		swipeComponent.UpdateAll(swipeComponent);
	}


	bool _LockSwiping{
		set{_swipeComponent.unMovable = value;}
	}

	IEnumerator PlayerIsFainting(Collider otherObject){

		yield return new WaitForSeconds(1f);

		otherObject.transform.parent.GetComponent<Animator>().SetBool("isFainting", true);

		yield return new WaitForSeconds(1f);

		gc.LevelSuccess(0.5f, 0);
	}



}
