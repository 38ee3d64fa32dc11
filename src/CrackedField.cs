/*
 * Makes a floor tile collapse a short time after the player steps on it. OnTriggerEnter starts a
 * timer and takes control of the player, and Update pulls it toward a fixed point before handing
 * control back. When the timer runs out, MakeMeDestroy hides the platform and releases debris and
 * sound. RemoveDestroied then leaves a short-lived NotWalkable collider and either refreshes the
 * swipeBox or deactivates the tile.
 */
using UnityEngine;

public class CrackedField : MonoBehaviour {


	private float _standOnCrackTimeStart;
	/// <summary>
	/// Defaults to 4 seconds. OnTriggerEnter lowers it to 0.6 for a running player or to 1 for a
	/// moving one. The moving check runs second, so it wins when both are true.
	/// </summary>
	private float _timeForPlayerForRunawayFromField = 4.0f;
	private PlayerControllerScript _player;
	private Transform _playersTransform;
	private Vector3 _translatePointTo = new Vector3(-5, 4.51f,-1);
	private bool _playerStepOnMe = false;
	private bool _playerStandsOnMe = false;
	private bool _releaseParticles = false;
	private bool _translatePlayer = false;
	private SFXController sfx;

	// Use this for initialization
	void OnEnable () 
	{
		sfx = GameObject.FindGameObjectWithTag ("SFX").GetComponent<SFXController> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// _releaseParticles makes the collapse happen only once. OnTriggerExit does not clear
		// _playerStepOnMe, so leaving the tile does not stop the timer.
		if(_playerStepOnMe && !_releaseParticles && (_standOnCrackTimeStart+_timeForPlayerForRunawayFromField)<Time.time)
		{
			MakeMeDestroy();
		}

		if (_translatePlayer) 
		{
			// At 3 units per second, a player 6 units away arrives in about 2 seconds. Within 0.2
			// units, steering and physics are restored.
			_playersTransform.transform.position = Vector3.MoveTowards(_playersTransform.position, _translatePointTo, Time.deltaTime * 3);
			_playersTransform.GetComponent<PlayerControllerScript>().Run();
			if(Vector3.Distance(_playersTransform.transform.position, _translatePointTo) < 0.2f)
			{
				_playersTransform.GetComponent<Apex.Steering.SteerableUnitComponent>().enabled = true;
				_playersTransform.GetComponent<PlayerControllerScript>().Stop();
				_playersTransform.GetComponent<Rigidbody>().isKinematic = false;
				_translatePlayer = false;


			}
		}
	}

	void OnTriggerEnter(Collider otherObject)
	{	
		if(otherObject.name == "Czujka" && otherObject.transform.root.tag == "Player")
		{
			_playerStepOnMe = true;
			_playerStandsOnMe = true;
			_player = otherObject.transform.parent.GetComponent<PlayerControllerScript>();
			if(otherObject.transform.parent.GetComponent<PlayerControllerScript>().IsRunning)
			{
				
				_timeForPlayerForRunawayFromField = 0.6f;
				
			}
			if(otherObject.transform.parent.GetComponent<PlayerControllerScript>().IsMoving)
			{
				
				_timeForPlayerForRunawayFromField = 1f;
				
			}
			_standOnCrackTimeStart = Time.time;
			otherObject.transform.parent.GetComponent<Apex.Steering.SteerableUnitComponent>().enabled = false;
			otherObject.transform.parent.GetComponent<Rigidbody>().isKinematic = true;
			_playersTransform = otherObject.transform.parent;
			_translatePlayer = true;
		}
	}

	void OnTriggerExit(Collider otherObject)
	{
		if(otherObject.name == "Czujka" && otherObject.transform.root.tag == "Player")
		{
			_playerStandsOnMe = false;
			if(_player != null)
			{
				_player = null;
			}
		}
	}

	void MakeMeDestroy()
	{
		_releaseParticles = true;
		transform.FindChild("platform").GetComponent<Renderer>().enabled = false;
		ReleaseDebris();
		transform.GetComponent<Collider>().enabled = false;
		
		
		RemoveDestroied();
	}

	public void ReleaseDebris()
	{
		GameObject _tmpParticlesToParent = null;
		_tmpParticlesToParent = transform.FindChild ("DestroyParticles").gameObject;
		_tmpParticlesToParent.transform.parent = this.transform;
		_tmpParticlesToParent.transform.localPosition = Vector3.zero;
		_tmpParticlesToParent.transform.localRotation =  Quaternion.AngleAxis(90,Vector3.right);
		GetComponentInChildren<ParticleSystem>().Emit (100);
		sfx.Play ("cracked");
		// Child index 1 is detached to the scene root, so it stays active if RemoveDestroied
		// deactivates this tile.
		transform.GetChild (1).transform.parent = null;

	}

	private void RemoveDestroied()
	{
		swipeBox _swipeBox = this.gameObject.GetComponent<swipeBox>();

		// The temporary collider is tagged NotWalkable and removed after 0.1 s. Being kinematic
		// with no gravity, it stays where it is placed.
		GameObject _disableColider =new GameObject();
		_disableColider.AddComponent<BoxCollider>();
		_disableColider.AddComponent<Rigidbody>();
		// zaznaczenie jako not walkable
		_disableColider.tag = "NotWalkable";
		  	
		_disableColider.GetComponent<Rigidbody>().useGravity = false;
		_disableColider.GetComponent<Rigidbody>().isKinematic = true;
		
		if(_swipeBox != null)
		{	
			_disableColider.transform.position = _swipeBox.gameObject.transform.position;
			_swipeBox.refresh();
		}
		else
		{
			_disableColider.transform.position = this.transform.position;
			this.gameObject.SetActive(false);
		}

		_disableColider.name = "tmp";
		
		Destroy (_disableColider, 0.1f);
	}

}
