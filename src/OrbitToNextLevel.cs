/*
 * Plays the camera transition into the next scene. Other scripts request it through the static
 * setters: OrbitLevel starts it, while IsPuzzleLevel and PuzzleLevelToLoad choose a puzzle scene.
 * The next Update starts loading with activation held back. Puzzle levels then fire an Animator
 * trigger for puzzleAnimationDirection and activate in LoadPuzzleLevelFromAnimator. Other levels
 * orbit the pivot and activate the scene once yaw drops below 90.
 */
using UnityEngine;
using System.Collections;

public class OrbitToNextLevel : MonoBehaviour {
	
	public Transform orbitToNextLevelPivot;
	
	public bool UseAsync = true;
	
	private bool _startRotation;
	private bool _puzzleRotationSideSelected;
	/// <summary>
	/// Static, so shared by all instances. Awake clears _canLoadNewLevel but leaves the puzzle
	/// settings untouched.
	/// </summary>
	private static bool _canLoadNewLevel;
	private static bool _isPuzzleLevel;
	private static int _puzzleLevelToLoad;
	private AsyncOperation async = null;

	private Quaternion lerpRotation;
	private GameObject fakeScene;
	public enum PuzzleCameraAnimation {LEFT, RIGHT, BOTTOM, RETURN_RIGHT, RETURN_LEFT, RETURN_BOTTOM} // 6 ways
	public static PuzzleCameraAnimation puzzleAnimationDirection = PuzzleCameraAnimation.LEFT;
	
	void Awake () {
		
		lerpRotation = Quaternion.Euler(transform.eulerAngles.x,transform.eulerAngles.y -90 ,transform.eulerAngles.z);
		
		fakeScene = GameObject.FindGameObjectWithTag("FakeScene");
		
		if(fakeScene != null){
			fakeScene.SetActive(false);
		}
		
		// Forces asynchronous loading, whatever the inspector value.
		UseAsync = true;
		_startRotation = false;
		_puzzleRotationSideSelected = false;
		_canLoadNewLevel = false;
	}
	
	void Update () {
		
		if (!_startRotation && _canLoadNewLevel){
			if(UseAsync){
				StartCoroutine("Load");
			}

			_startRotation = true;
			_canLoadNewLevel = false;
		}

		if(_startRotation){


			// The trigger is set again every frame, since _startRotation stays true on this path.
			if(_isPuzzleLevel){

				if(puzzleAnimationDirection == PuzzleCameraAnimation.LEFT){
					//w lewo
					GetComponent<Animator>().SetTrigger("GoLeft");
				}
				
				if(puzzleAnimationDirection == PuzzleCameraAnimation.RIGHT){
					//w prawo
					GetComponent<Animator>().SetTrigger("GoRight");
				}
				
				if(puzzleAnimationDirection == PuzzleCameraAnimation.BOTTOM){
					//na dół
					GetComponent<Animator>().SetTrigger("GoBottom");
				}
				
				if(puzzleAnimationDirection == PuzzleCameraAnimation.RETURN_RIGHT){
					//w prawo powrót
					GetComponent<Animator>().SetTrigger("ReturnRight");
				}
				
				if(puzzleAnimationDirection == PuzzleCameraAnimation.RETURN_LEFT){
					//w lewo powrót
					GetComponent<Animator>().SetTrigger("ReturnLeft");
				}
				
				if(puzzleAnimationDirection == PuzzleCameraAnimation.RETURN_BOTTOM){
					//na doł powrót
					GetComponent<Animator>().SetTrigger("ReturnBottom");
				}


			}
			else
			{
				transform.RotateAround(orbitToNextLevelPivot.transform.position, Vector3.up, Time.deltaTime * -25.45f); // 360 stopni / 14,14 sekund
				
				// Yaw is read in the 0–360 range. Without async loading the next scene loads by
				// index, unless this is the last scene.
				if(transform.rotation.eulerAngles.y < 90f){
					if(UseAsync){
						async.allowSceneActivation = true;
					}else{
						if(Application.loadedLevel < Application.levelCount -1 ){
							Application.LoadLevel(Application.loadedLevel+1);
						}
					}
					_startRotation = false;
				}

			}
			
		}
		
	}
	
	static public bool OrbitLevel{
		set{
			
			// The assigned value is ignored; any assignment requests the transition.
			_canLoadNewLevel = true;
		}
	}
	
	static public bool IsPuzzleLevel{
		set{
			// The assigned value is ignored; any assignment turns puzzle mode on, and nothing in
			// this class turns it off.
			_isPuzzleLevel = true;
		}
	}
	
	static public int PuzzleLevelToLoad{
		set{
			_puzzleLevelToLoad = value;
		}
	}
	
	private void LoadPuzzleLevelFromAnimator(){
		async.allowSceneActivation = true;
	}
	
	IEnumerator Load(){

		if(_isPuzzleLevel){
			async = Application.LoadLevelAsync(_puzzleLevelToLoad);
			
		}else{
			async = Application.LoadLevelAsync (Application.loadedLevel + 1);
			
		}
		// Holds the loaded scene inactive until allowSceneActivation is set, so the camera move
		// can finish first.
		async.allowSceneActivation = false;
		
		yield return async;
	
	}


}
