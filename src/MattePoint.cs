/*
 * Trigger point that, when a listed object enters, starts its matte panel after a delay.
 * PostMatteAction then runs the configured follow-up actions: music, a camera shake, or ending the
 * level. Awake finds the GameControler and music manager on the object tagged Canvas1, and on the
 * disco level plays cutscene7 once, storing flags so it is not shown again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MattePoint : MonoBehaviour {
	
	public enum matteActionsNames{ MediumEarthShake, EndLevel, EndLevelAndHideMarker, PlayMusic};
	
	[System.Serializable]
	public class Actions{
		public matteActionsNames action;
	}


	[SerializeField]
	float matteStartDelay;
	
	public Actions[] matteActions;
	public Transform mattePanel;

	
	public string[] activeOnObjectNames;
	/// <summary>
	/// Set once a matching object enters; it blocks further triggering and unlocks PostMatteAction.
	/// </summary>
	public bool _hasFoundSearchdObject;

	[SerializeField]
	MarkerScript _marker = null;

	private GameControler gc ;

	[SerializeField]
	bool isDiscoLvl, isCageLvl;

	private MusicManagerScript _musicController;
	
	void Awake(){
		gc = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<GameControler>();
		_musicController = GameObject.FindGameObjectWithTag("Canvas1").GetComponent<MusicManagerScript>();

		if(isDiscoLvl && !PlayerPrefs.HasKey("cutscene7"))
		{
			print("play video");
			Handheld.PlayFullScreenMovie("cutscene7.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
			PlayerPrefs.SetInt("cutscene7",1);
			// Also stores the VideoController's own key for this file, so the video counts as seen
			// there too.
			PlayerPrefs.SetInt(VideoController.GetPrefsName("cutscene7.mp4"),1);
		}
	}
	
	public void PostMatteAction(){
		
		
		// On the disco level the actions run even without a trigger.
		if(_hasFoundSearchdObject || isDiscoLvl){
			
			foreach(Actions _action in matteActions){
				
				
				switch (_action.action)
				{
				
				case matteActionsNames.PlayMusic:
					
					print("play music");
					_musicController.Play();
					
					break;
					
					
				// Also plays music. Achievement 4 is granted only on scene 12_4x4 when the Game
				// Center manager exists.
				case matteActionsNames.MediumEarthShake:
					Camera.main.GetComponent<ShakeCamera>().SmallShake();
					_musicController.Play();
					if(GameCenterManagerScript.Instance && Application.loadedLevelName.Equals("12_4x4")  )
					{
						GameCenterManagerScript.Instance.Achieved(4);
					}

					break;
				case matteActionsNames.EndLevel:
					gc.LevelSuccess(0.5f, 0);
					break;
					
				case matteActionsNames.EndLevelAndHideMarker:
					
					_marker.Hide();
					gc.LevelSuccess(0.5f, 0);
					
					break;
				}
			}
		}

	}
	
	
	/// <summary>
	/// Compares the root object's name with activeOnObjectNames and ignores colliders named
	/// ColliderFieldEnter. On the cage level the entering root must also have hasKey.
	/// </summary>
	void OnTriggerEnter(Collider objectCollider){
		if(!_hasFoundSearchdObject && activeOnObjectNames.Length > 0){
			foreach(string _name in activeOnObjectNames){
				if(objectCollider.transform.root.name == _name && !_hasFoundSearchdObject && objectCollider.name != "ColliderFieldEnter" ){

					if(isCageLvl){
						if(objectCollider.transform.root.gameObject.GetComponent<PlayerControllerScript>().hasKey)
						{
							_hasFoundSearchdObject = true;
							EnablePoint();
						}
					}
					else
					{
						_hasFoundSearchdObject = true;
						EnablePoint();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits matteStartDelay seconds, then sets the panel's EnableMatte, which starts playback in
	/// MatteControler.
	/// </summary>
	IEnumerator EnableMatte(){		
		yield return new WaitForSeconds(matteStartDelay);
		mattePanel.GetComponent<MatteControler>().EnableMatte = true;
	}
	
	public void EnablePoint()
	{
		StartCoroutine(EnableMatte());
	}
}
