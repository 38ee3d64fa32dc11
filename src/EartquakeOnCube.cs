/*
 * Drives one field's reaction to an earthquake. SetEnv must run before the player or a rock
 * touches the field, since swipe locking uses the component it fetches. The controller then marks
 * the field cracked, slid or destroyed, and each setter stamps the time plus a random delay after
 * which Update fires the matching effect. Triggers track the player's sensor, falling rocks and
 * the goal, and destroying a field under the player schedules the player's death in Update.
 */
using UnityEngine;
using System.Collections;
public class EartquakeOnCube : MonoBehaviour {
	private EartquakeControler _eartquakeControler;
	private PlayerControllerScript _player;
	private Material _crackedFieldMaterial;
	private swipeBox _swipeComponent;
	
	private bool _isCrackedField;
	private bool _isSlidedField;
	private bool _isDestroyiedField;
	private bool _isFinishField;
	private bool _playerStandsOnMe;
	private bool _playerStepOnMe;
	
	private bool _hasDebridParticlesInside;
	
	private bool _hasSecondFieldNearBy;


	
	private bool _tryToDestroyPlayer;
	private float _tryToDestroyPlayerStartTime;

	/// <summary>
	/// Grace period before a cracked field the player stepped on collapses; OnTriggerEnter shortens
	/// it to 0.8 s for a running player or 1.0 s for a moving one, and the moving check wins when
	/// both hold.
	/// </summary>
	private float _timeForPlayerForRunawayFromField = 4.0f;
	private float _standOnCrackTimeStart;
	
	private float _mainEartquakeStartTime;
	private float _destroyOrCrackTimeAfterMainQuake;
	
	private GameControler gc;
	private SFXController sfx;
	
	private void Awake()
	{
		gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();	
		sfx = GameObject.FindGameObjectWithTag("SFX").GetComponent<SFXController>();
	}
	
	public void SetEnv(GameObject eartquakeControler){
		_crackedFieldMaterial = Resources.Load("Materials/chodnik_pekniety_AO") as Material;
		_swipeComponent = GetComponent<swipeBox>();
		_eartquakeControler = eartquakeControler.GetComponent<EartquakeControler>();
	}
	
	void Update () {
		// Kills the player 0.05 s after MakeMeDestroy scheduled it, and only while the player is
		// still referenced, meaning the player has not left the field in the meantime.
		if(_tryToDestroyPlayer && _tryToDestroyPlayerStartTime + 0.05f < Time.time && _player != null)
		{
			_eartquakeControler.EarthAudio.PlayFail(false);

			if(GameCenterManagerScript.Instance)
			{
				GameCenterManagerScript.Instance.Achieved((int)GameCenterManagerScript.GameCenterAchievementsENUM.KillMoukaByEarth);
			}

			_player.Die(true);
			_player.GetComponentInChildren<currentFieldPointer>().DisableFieldPointer();
			StartCoroutine(FadeOutPlayer());
			_tryToDestroyPlayer = false;
		}
		if(IsPlayerOnThisField)
		{
			_LockSwiping = true;	
		}
		// _playerStepOnMe is not cleared on exit, so a cracked field once stepped on still
		// collapses when the grace period runs out; whether anyone dies depends on _player, which
		// exit clears.
		if(_playerStepOnMe && _isCrackedField)
		{
			if(_standOnCrackTimeStart + _timeForPlayerForRunawayFromField < Time.time)
				MakeMeDestroy();
		}
		// Before any setter runs both values are zero, so this passes at once but no flag is set;
		// each Make method moves the start time to 100000, so its effect fires once while
		// Time.time stays below that plus the delay.
		if(_mainEartquakeStartTime + _destroyOrCrackTimeAfterMainQuake < Time.time)
		{
			if(_isDestroyiedField)
				MakeMeDestroy();
			if(_isSlidedField)
				MakeMeSlide();
			if(_isCrackedField)
				MakeMeCrack();				
		}
	}

	void OnTriggerEnter(Collider otherObject)
	{
		if(otherObject.name == "Czujka")
		{
			_player = otherObject.transform.parent.GetComponent<PlayerControllerScript>();
			_playerStandsOnMe = true;
			_playerStepOnMe = true;
			_LockSwiping = true;
			if(IsCrackedField)
			{
				if(otherObject.transform.parent.GetComponent<PlayerControllerScript>().IsRunning)			
					_timeForPlayerForRunawayFromField = 0.8f;
				if(otherObject.transform.parent.GetComponent<PlayerControllerScript>().IsMoving)			
					_timeForPlayerForRunawayFromField = 1.0f;
				_standOnCrackTimeStart = Time.time;				
			}
		}
		if(otherObject.name == "FallingRock")
		{
			sfx.Play("hitrock");
			ReleaseDebris("CrackingParticles", false);
			
			// A rock landing on a field already tagged NotWalkable locks it for good; otherwise
			// the field becomes NotWalkable and swiping is locked.
			if(gameObject.tag == "NotWalkable")
			{
				_swipeComponent.unMovable = true;
				_swipeComponent.CantMoveNeverAndEver = true;
			_swipeComponent.refresh();
			}
			else
			{
				gameObject.tag = "NotWalkable";
				_LockSwiping = true;
			}
			

			GameObject tmp = new GameObject();
			tmp.name = "tmp";
			tmp.AddComponent<BoxCollider>();
			tmp.AddComponent<Rigidbody>();
			tmp.GetComponent<Rigidbody>().useGravity = false;
			tmp.GetComponent<Rigidbody>().isKinematic = true;
			tmp.transform.position = transform.position;
			Destroy(tmp, 0.1f);
			// Sinks the platform child to 0.6 below the field's height.
			StartCoroutine("SlideFieldDown", transform.position.y - 0.6f);

		}
		// A cracked field overlapping the goal blocks level completion until the goal leaves it.
		if(otherObject.tag == "GOAL" && IsCrackedField)
		{
			_isFinishField = true;
			gc.CanEndLevel = false;
			FinishCollider.Instance._mateFieldIsCracked = true;
		}
	}
	
	/// <summary>
	/// Waits 0.2 s, swaps the player's material, plays the fade-out animation, then drops the
	/// player reference.
	/// </summary>
	private IEnumerator FadeOutPlayer()
	{
		yield return new WaitForSeconds(0.2f);
		
		gc.ChangeMaterial(_player.gameObject, "out");
		
		_player.gameObject.GetComponent<PlayerSwitcher>().SwitchAnimation.SetBool("Deactivate", false);
		_player.gameObject.GetComponent<PlayerSwitcher>().SwitchAnimation.SetBool("Activate", true);
		
		_player.gameObject.GetComponent<PlayerSwitcher>().SwitchAnimation.SetTrigger("Fadeout");
		_player = null;
	}

	void OnTriggerExit(Collider otherObject)
	{
		// Ignored on a slid field, so its swipe lock and player reference stay after the player
		// leaves.
		if(otherObject.name == "Czujka" && !IsSlidedField)
		{
			_LockSwiping = false;
			_playerStandsOnMe = false;
			
			if(_player != null)
				_player = null;
			
			if(_tryToDestroyPlayer)
				_tryToDestroyPlayer = false;
		}
		if(otherObject.tag == "GOAL" && IsCrackedField)
		{
			gc.CanEndLevel = true;
			FinishCollider.Instance._mateFieldIsCracked = false;
			_isFinishField = false;
		}
	}
	
	public bool IsPlayerOnThisField
	{
		get{return _playerStandsOnMe;}
	}
	public bool IsCrackedField
	{
		get{return _isCrackedField;}
		// Restamps the timer with a delay of 0 to 3 s, so MakeMeCrack fires that long after
		// marking; if the player already stands here, the grace period restarts now.
		set
		{
			_isCrackedField = value;
			_mainEartquakeStartTime = Time.time;
			_destroyOrCrackTimeAfterMainQuake = Random.value * 3.0f;
			
			if(value)
				if(IsPlayerOnThisField)
					_standOnCrackTimeStart = Time.time;
		}
	}
	public bool IsSlidedField
	{
		get{return _isSlidedField;}
		set
		{
			// A slid field carrying a LockerCube has it disabled and its swipeBox locked
			// permanently; the slide fires 0 to 4 s later.
			_isSlidedField = value;
			
			if(_isSlidedField)
				if(GetComponent<LockerCube>())
				{
					GetComponent<LockerCube>().enabled = false;
					GetComponent<swipeBox>().unMovable = true;
					GetComponent<swipeBox>().CantMoveNeverAndEver = true;
				}
			
			_mainEartquakeStartTime = Time.time;
			_destroyOrCrackTimeAfterMainQuake = Random.value * 4.0f;
		}
	}
	public bool IsDestroiedField
	{
		get{return _isDestroyiedField;}
		set
		{
			_isDestroyiedField = value;
			_mainEartquakeStartTime = Time.time;
			_destroyOrCrackTimeAfterMainQuake = Random.value * 4.0f;
		}
	}
	public bool HasSecondFieldNearBy
	{
		get{return _hasSecondFieldNearBy;}
		set
		{
			_hasSecondFieldNearBy = value;
		}
	}
	
	
	/// <summary>
	/// Takes the named particle object from the field's siblings. On a cracked field it is moved
	/// inside at 0.7 scale only once, because the flag blocks repeats. Otherwise it is moved to the
	/// field and emits 100 particles, and renaming it keeps the same name from finding it again.
	/// </summary>
	public void ReleaseDebris(string debrisObjectName, bool destroyField)
	{
		GameObject particles = null;
		if(!_hasDebridParticlesInside)
		{
			particles = transform.parent.transform.FindChild(debrisObjectName).gameObject;
			if(_isCrackedField)//To put inside edge
			{
				particles.transform.parent = transform;
				particles.transform.localPosition = Vector3.zero;
				particles.transform.localScale = Vector3.one * 0.7f;
				_hasDebridParticlesInside = true;
			}
			else//To release all the inside stuff
			{
				particles.transform.position = transform.position;
				particles.name = "UsedParticles";
				particles.GetComponent<ParticleSystem>().Emit(100);
			}
			particles.transform.localRotation = Quaternion.AngleAxis(90, Vector3.right);
		}
		
		if(destroyField && _isCrackedField)//release  outside parts, if field is destroyed
		{
			GetComponentInChildren<ParticleSystem>().Emit(100);
			transform.GetChild(1).transform.localScale = Vector3.one * 0.7f;
			transform.GetChild(1).transform.parent = null;
		}		
	}
	
	
	private void MakeMeCrack()
	{
		_mainEartquakeStartTime = 100000;
		
		//CrackingParticleSpawn
		ReleaseDebris("CrackingParticles", false);
		
		//platform rotation and texture change;
		int randomRotationValue = Random.Range (1, 4);
		// Random.Range with ints excludes the upper bound, so the platform turns 90, 180 or 270
		// degrees.
		transform.FindChild ("platform").RotateAround (transform.position, Vector3.up, 90 * randomRotationValue);
		transform.FindChild ("platform").GetComponent<MeshRenderer> ().material = _crackedFieldMaterial;
	}
	
	private void MakeMeSlide()
	{
		_mainEartquakeStartTime = 100000;
		
		// The rock starts 30 units up and is named FallingRock so OnTriggerEnter recognises it on
		// landing; on a Platform-tagged field it stops 0.8 lower.
		GameObject fallingStuff = (GameObject)Instantiate(Resources.Load("Prefabs/FallingRock"),
			new Vector3(transform.localPosition.x, 30, transform.localPosition.z), Quaternion.identity);
		fallingStuff.name = "FallingRock";
		fallingStuff.transform.parent = transform.FindChild("platform");
		if(gameObject.tag == "Platform")
			fallingStuff.GetComponent<EarthquakeFallinRock>().SetDestinationPoint = transform.position.y - 0.8f;
		else
			fallingStuff.GetComponent<EarthquakeFallinRock>().SetDestinationPoint = transform.position.y;
			
		fallingStuff.GetComponent<EarthquakeFallinRock>().Release = true;
	}
	
	private void MakeMeDestroy()
	{
		HapticsManager.Instance.Play((int)HapticTypes.CubeDestroy);
		sfx.Play("cracked");
		_mainEartquakeStartTime = 100000;
		
		_playerStepOnMe = false;
		
		//disable platform
		transform.FindChild ("platform").gameObject.SetActive (false);
		
		if(_player != null && !_tryToDestroyPlayer)
		{
			_tryToDestroyPlayer = true;
			_tryToDestroyPlayerStartTime = Time.time;
		}
		
		StartCoroutine(RemoveDestroied(tag));

	}
	
	
   /// <summary>
   /// Write-only: sets the swipe component's unMovable flag and refreshes it; the component is null
   /// until SetEnv has run.
   /// </summary>
   private bool _LockSwiping{
     set{
		_swipeComponent.unMovable = value;
		_swipeComponent.refresh();
	}
   }
	
	/// <summary>
	/// Waits a frame, picks debris by the tag passed in, waits 0.3 s, then places a short-lived
	/// kinematic collider at the field and updates the swipe state.
	/// </summary>
	private IEnumerator RemoveDestroied(string tagName)
	{
		yield return null;
		
		
		if(tagName == "NotWalkable")
			ReleaseDebris("DestroyParticlesNotWalkable", true);
		else
			ReleaseDebris("DestroyParticles", true);
		
		yield return new WaitForSeconds(0.3f);
		
		GameObject tmp = new GameObject();
		swipeBox attackedBlock = gameObject.GetComponent<swipeBox>();
		tmp.AddComponent<BoxCollider>();
		tmp.AddComponent<Rigidbody>();
		tmp.GetComponent<Rigidbody>().useGravity = false;
		tmp.GetComponent<Rigidbody>().isKinematic = true;
		tmp.transform.position = attackedBlock.gameObject.transform.position;
		attackedBlock.UpdateAll(attackedBlock);
		tmp.name = "tmp";
		Destroy(tmp, 0.1f);
	}
	
	private IEnumerator SlideFieldDown(float destinationPoint)
	{
		bool reachedDestinationPoint = false;
		Transform childObject = transform.FindChild("platform").transform;
		while(!reachedDestinationPoint)
		{
			Vector3 currentPosition = childObject.position;
			// Eases toward the target by deltaTime times 7 of the remaining gap per frame, about
			// 12% at 60 fps, and snaps once within 0.1 above it.
			currentPosition.y = Mathf.Lerp(currentPosition.y, destinationPoint, Time.deltaTime * 7);
			childObject.position = currentPosition;
			
			if(childObject.position.y <= destinationPoint + 0.1)
			{
				currentPosition.y = destinationPoint;
				childObject.position = currentPosition;
				reachedDestinationPoint = true;
			}
			yield return null;
		}
	}
}
