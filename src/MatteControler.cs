/*
 * Runs a cinematic overlay: letterbox bars that grow in from the screen edges, timed captions, an
 * optional audio clip, and a camera that turns toward a series of points while changing field of
 * view before easing back to the pose stored at Start. Playback is switched on through the
 * EnableMatte setter, which resets the caption and camera indices and start times. Update then
 * drives ShowMatte, ShowText and FOVCameraMovement each frame until the last caption raises the
 * hide flag, after which HideMatte shrinks the bars. A PlayerPrefs key built from the scene and
 * object name marks a played panel, so playOnlyOnce panels stay off on later loads. While the bars
 * show, steering on player units below Enemy1 is switched off after a second and switched back on
 * during hiding.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using Apex.Steering;
using Apex.Units;
using System.Collections.Generic;

public class MatteControler : MonoBehaviour {

	/// <summary>
	/// Both bars always get the same size: width is the screen width, and height eases toward
	/// _matteMaxHeight or toward zero.
	/// </summary>
	public Transform upMatte;
	public Transform downMatte;
	/// <summary>
	/// Optional. Its Image alpha fades in with the bars and fades out during hiding three times
	/// faster than the bars move.
	/// </summary>
	public Transform skipButton;

    [SerializeField]
    TutorialController _tutorialControler = null;

	public bool playOnStart;
	public bool playOnlyOnce;

	/// <summary>
	/// When set, showing the matte starts this object's VideoController instead, and Update skips
	/// the bars, audio and captions.
	/// </summary>
	public Transform videoClip;

	public AudioClip audioOnStart;

	[System.Serializable]
	public class Texts{
		
		/// <summary>
		/// Seconds this caption stays up; its text starts fading 0.2 s before that.
		/// </summary>
		public int time;
		public string text;
	}

	[System.Serializable]
	public class FOVPoints{
		
		public Transform point;
		/// <summary>
		/// Seconds the camera spends heading toward this point before it moves on to the next.
		/// </summary>
		public int time;
		public int FOVValue;
	}

	public Texts[] matteTexts;
	public FOVPoints[] cameraFOVpoints;

	private bool _enableMatte;
	private bool _disableMatte;
	/// <summary>
	/// True while the current caption still has to fade in; FadeInText clears it once alpha passes
	/// 0.99.
	/// </summary>
	private bool _fadeOutTextDone = true;
	
	private bool _enableAudioClip;
	
	private bool _enableTexts;
	
	private bool _enableFOVCameraMovement;
	
  	/// <summary>
  	/// Set by OnLevelWasLoaded or by the first Update, so the setup runs only once.
  	/// </summary>
  	private bool _OnLevelWasLoadedWorks;
	
	private CanvasGroup _canvasGroup;
	
	private int _currentText;
	
	private int _currentFOVPoint;
	
	/// <summary>
	/// Time.time at which the current caption began. The first caption is held back until
	/// _showFirstTextTime, one second after the matte is enabled.
	/// </summary>
	private float _showTextStartTime = 1;
	private float _showFirstTextTime = 1;
	private UnityEngine.UI.Text _matteText;
	
	private Vector3 _defaultCameraForward;
	
	private Quaternion _defaultCameraRotation;
	private float _defaultCameraFOV;
	private float _CameraFOVChangeStartTime;
	private float _playeStartDelayTime;
	
	
	private bool _PlayedOnStart;
	public bool PlayedOnStart{
		get{
			return _PlayedOnStart;
		}
	}
	private bool _notPlayedAtAwake;
	/// <summary>
	/// Returns false whenever the key was unset at Awake, even after Start or the setter have
	/// stored it; otherwise it reads the key.
	/// </summary>
	public bool MattWasPlayed{get{
		if (!_notPlayedAtAwake){
			if(PlayerPrefs.GetInt(_mattePlayedKey) == 1){
				return true;
			}else{
				return false;
			}
		} else{return false;}
	}}

	//max y scale of downMatte
	private float _matteMaxHeight = 200;
	/// <summary>
	/// Lerp factors per second: each frame covers deltaTime times speed of the remaining gap. With
	/// speed 2 at 60 fps that is about 3.3% per frame.
	/// </summary>
	private float _matteShowSpeed = 2f;
	private float _matteAlphaSpeed = 1.8f;
	
	private float _camRotationLerpSpeed = 2;
	private float _camFOVLerpSpeed = 2;
	
	private float _skipTime;
	
	private string _mattePlayedKey = string.Empty;
	
	/// <summary>
	/// Refreshed every Update from objects tagged Player, and read by the steering helpers.
	/// </summary>
	private GameObject[] Players;

	// Use this for initialization
	void Awake()
	{
		_mattePlayedKey = "MattePlayedFor_"+Application.loadedLevelName+"_"+gameObject.name;

		_PlayedOnStart = playOnStart;
		// Snapshot of whether this panel had already played before this load, which MattWasPlayed
		// relies on.
		if(PlayerPrefs.GetInt(_mattePlayedKey) == 1)
		{
			_notPlayedAtAwake = false;
		}
		else
		{
			_notPlayedAtAwake = true;
		}
	}

	void Start () {

		// Marks the panel as played as soon as it starts, so later checks of the key see it as
		// played.
		if(playOnlyOnce)
		{
			PlayerPrefs.SetInt(_mattePlayedKey,1);
		}

		// FOVCameraMovement returns the camera to this rotation and FOV after the last point.
		_defaultCameraRotation = Camera.main.transform.rotation;
		_defaultCameraForward = Camera.main.transform.forward;
		_defaultCameraFOV = Camera.main.fieldOfView;

		StartCoroutine(ReadCameraFOV());

		_canvasGroup = GetComponent<CanvasGroup>();

		// Zero means no skip; AllMatteTime returns the skip moment only when this is above zero.
		_skipTime = 0;
	}

	/// <summary>
	/// Reads the field of view again a short moment after Start, unless a camera move has already
	/// begun to change it; then the FOV read at Start stays the default.
	/// </summary>
	private IEnumerator ReadCameraFOV(){
		
		yield return new WaitForSeconds(0.1f);
		if(!_enableFOVCameraMovement)
			_defaultCameraFOV = Camera.main.fieldOfView;
		
	}
	
	void OnLevelWasLoaded(){
		
		Players = GameObject.FindGameObjectsWithTag("Player");
		
		if(playOnStart){
			
			if(videoClip != null){

				videoClip.GetComponent<VideoController>().PlayVideo();

			}else{

				if(audioOnStart != null)
					_enableAudioClip = true;
				
				if(matteTexts.Length > 0){
					_enableTexts = true;
				}
				
				if(cameraFOVpoints.Length > 0)
					_enableFOVCameraMovement = true;

				
				// Shows the matte only when the key was never stored. Otherwise camera movement is
				// cancelled so the camera keeps its pose.
				if(PlayerPrefs.GetInt(_mattePlayedKey) == 0){
					EnableMatte = true;
				}else{
					EnableMatte = false;
					_enableFOVCameraMovement = false;
				}
			}
		}

		// Expects a child named Text that carries the caption component.
		_matteText = transform.FindChild("Text").GetComponent<Text>();
		_OnLevelWasLoadedWorks = true;
	}
	
	//backup for OnLevelWasLoaded
	void Update(){
		
		Players = GameObject.FindGameObjectsWithTag("Player");
		
		// Repeats the OnLevelWasLoaded setup when that callback has not run, also rebuilding the
		// key and re-reading the camera defaults.
		if(!_OnLevelWasLoadedWorks){

			_mattePlayedKey = "MattePlayedFor_"+Application.loadedLevelName+"_"+gameObject.name;

			if(playOnStart){
				
				if(audioOnStart != null)
					_enableAudioClip = true;
				
				if(matteTexts.Length > 0){
					_enableTexts = true;
				}
				
				if(cameraFOVpoints.Length > 0)
					_enableFOVCameraMovement = true;
				
				playOnStart = false;
				
				// Start has already stored the played flag, so the flag as read at Awake decides.
				if(!MattWasPlayed){
					EnableMatte = true;
				}else{
					EnableMatte = false;
					_enableFOVCameraMovement = false;
				}
				
			}
				
			_matteText = transform.FindChild("Text").GetComponent<Text>();

			//get camera default rotation
			_defaultCameraForward = Camera.main.transform.forward;
			_defaultCameraFOV = Camera.main.fieldOfView;
			
			_OnLevelWasLoadedWorks = true;
		}
		
		// While showing and not hiding: set the global playing flag, block raycasts so clicks
		// behind the panel are caught, grow the bars, start the audio once, and run captions after
		// the one-second delay.
		if(_enableMatte && !_disableMatte){

			if(videoClip != null)
				return ;

			PublicStatics.matteSceneisPlaying = true;

			_canvasGroup.blocksRaycasts = true;

			ShowMatte();
		
			if(_enableAudioClip)
				PlayeAudioClip();

			if(_enableTexts){
				// An empty caption array turns captions off instead of indexing element 0.
				if(matteTexts.Length == 0){
					_enableTexts = false;
				}else{
					if(_showFirstTextTime < Time.time)
						ShowText();
				}
			}
		}
		
		// Runs independently of the bars, so the camera keeps moving after hiding until it is back
		// at the default FOV.
		if(_enableFOVCameraMovement){
			if(cameraFOVpoints.Length == 0){
				_enableFOVCameraMovement = false;
			}else{
				FOVCameraMovement();
			}
		}

		//hide matte on last text
		if(_disableMatte){
			// HideMatte clears _disableMatte once the bars are near zero, which ends this branch.
			HideMatte();
			_canvasGroup.blocksRaycasts = false;
		}
	}


	/// <summary>
	/// Setting true resets per-play state: indices go to 0, start times to now, and the first
	/// caption to one second later. Setting false raises the hide flag and stops the caption and
	/// audio triggers. Either way a playOnlyOnce panel is marked played.
	/// </summary>
	public bool EnableMatte{
		get{
			return _enableMatte;
		}
		set{
			if(PlayerPrefs.GetInt(_mattePlayedKey) != 1)
			{
				if(playOnlyOnce)
				{
					PlayerPrefs.SetInt(_mattePlayedKey,1);
				}
			}


			// Turning the matte off starts the tutorial while the Tutorial4Done key is absent.
			if(!value && !PlayerPrefs.HasKey("Tutorial4Done") && _tutorialControler != null)
			{
				_tutorialControler.Play = true;
			}

			_enableMatte = value;

			// A video panel returns here, before any flag is reset.
			if(_enableMatte && videoClip != null){

				videoClip.GetComponent<VideoController>().PlayVideo();

				return;
			}

			if(_enableMatte){
				_disableMatte = false;
				_enableAudioClip = true;
				_enableTexts = true;
				_fadeOutTextDone = true;
				_enableFOVCameraMovement = true;
				_showTextStartTime = _CameraFOVChangeStartTime = Time.time;
				_showFirstTextTime = Time.time+1;
				_currentText = 0;
				_currentFOVPoint = 0;
			}else{
				_disableMatte = true;
				_enableAudioClip = false;
				_enableTexts = false;
				_fadeOutTextDone = false;

				
			}
		}
	}

	/// <summary>
	/// Skip handler: restores the SwitchPlayer2 button, records the skip moment for AllMatteTime,
	/// starts hiding, starts the tutorial, resets the snake timer, fades the audio, then sends the
	/// camera home.
	/// </summary>
	public void DisableMatte(){

		if(transform.parent.FindChild("SwitchPlayer2") != null){
				transform.parent.FindChild("SwitchPlayer2").GetComponent<ButtonState>().gameObject.SetActive(true);
		}

		_skipTime = Time.timeSinceLevelLoad;

		_disableMatte = true;
		_enableMatte = false;


		if(_tutorialControler != null)
		{
			_tutorialControler.Play = true;
		}

		if(SnakeAttackTimer.Instance != null)
		{
			SnakeAttackTimer.Instance.ResetStartCountingTime();
		}

		StartCoroutine(FadeOutAudio());

		// Jumps to the last camera point with zero duration, so the next camera step goes straight
		// to the return to the default pose. A panel without camera points has no camera to return.
		if(cameraFOVpoints.Length == 0)
			return;
		_currentFOVPoint = cameraFOVpoints.Length - 1;
		cameraFOVpoints[_currentFOVPoint].time = 0;
		// The start time becomes 0, so start + time is 0, below any Time.time. The next
		// FOVCameraMovement call therefore takes the last-point branch and returns to the default
		// pose.
		_CameraFOVChangeStartTime = cameraFOVpoints[_currentFOVPoint].time;

	}

	/// <summary>
	/// Only units whose attribute value is below Enemy1 are toggled; the others keep their
	/// steering.
	/// </summary>
	private void DisableApexSteering(){
		foreach(GameObject player in Players){
			//disable steering and enable it in coroutine while playing matte
			if(player.GetComponent<UnitComponent>().attributes.value < (int)ApexTypes.Enemy1){ // attributes > 8 -> uncontrolable object
				player.GetComponent<SteeringComponent>().enabled = false;
			}
		}
	}
	private void EnableApexSteering(){
		foreach(GameObject player in Players){
			if(player.GetComponent<UnitComponent>().attributes.value < (int)ApexTypes.Enemy1){ // attributes > 8 -> uncontrolable object
				player.GetComponent<SteeringComponent>().enabled = true;
			}
		}
	}


	/// <summary>
	/// Runs each frame while shown: hides SwitchPlayer2, schedules the steering switch-off one
	/// second later, and eases the bars toward 200.
	/// </summary>
	private void ShowMatte(){
		
		if(transform.parent.FindChild("SwitchPlayer2") != null){
			  transform.parent.FindChild("SwitchPlayer2").gameObject.SetActive(false);
		}


		StartCoroutine("DisableMoveOnMatte");
		
		float yScale;
		yScale = downMatte.GetComponent<RectTransform>().sizeDelta.y;
		
		// Starting from 0 at 60 fps, the first frame gives about 200 × 0.033 ≈ 6.7. The height
		// then approaches 200 without reaching it exactly.
		yScale = Mathf.Lerp(yScale,_matteMaxHeight,Time.deltaTime* _matteShowSpeed);
		
		upMatte.GetComponent<RectTransform>().sizeDelta = downMatte.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width,yScale);
		
		if(skipButton != null){
			Color tmpColor;
			tmpColor = skipButton.GetComponent<Image>().color;
			// The skip button fades in at half the bar speed.
			tmpColor.a = Mathf.Lerp(tmpColor.a,1,Time.deltaTime * _matteShowSpeed * 0.5f);
			skipButton.GetComponent<Image>().color = tmpColor;
		}
	}
	

	
	/// <summary>
	/// Called each frame while _disableMatte is set; also marks the panel played and gives steering
	/// back.
	/// </summary>
	private void HideMatte(){
		
		if(transform.parent.FindChild("SwitchPlayer2") != null){
			 transform.parent.FindChild("SwitchPlayer2").gameObject.SetActive(true);
		}


		if(PlayerPrefs.GetInt(_mattePlayedKey) != 1)
		{
			if(playOnlyOnce)
			{
				PlayerPrefs.SetInt(_mattePlayedKey,1);
			}
		}

		EnableApexSteering();

		float yScale;
		yScale = downMatte.GetComponent<RectTransform>().sizeDelta.y;
		
		// Easing toward 0 never lands on exactly 0, hence the snap below 0.01 further down.
		yScale = Mathf.Lerp(yScale,0,Time.deltaTime * _matteShowSpeed);
		
		upMatte.GetComponent<RectTransform>().sizeDelta = downMatte.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width,yScale);
		
		if(skipButton != null){
			Color tmpColor;
			tmpColor = skipButton.GetComponent<Image>().color;
			tmpColor.a = Mathf.Lerp(tmpColor.a,0,Time.deltaTime * _matteShowSpeed * 3);
			skipButton.GetComponent<Image>().color = tmpColor;
		}
		
		// Once the bars are below 10 while the playing flag is still set, the tutorial starts and the
		// flag clears, once per hide whatever the frame rate.
		if(downMatte.GetComponent<RectTransform>().sizeDelta.y < 10){
			if(PublicStatics.matteSceneisPlaying){

				if(_tutorialControler != null)
				{
					_tutorialControler.Play = true;
				}

				PublicStatics.matteSceneisPlaying = false;
			}
		}


		//hide partaly and set default position (crunch for FOV change)
		if(downMatte.GetComponent<RectTransform>().sizeDelta.y < 0.01f){
			
			// Snapping to 0 and clearing the hide flag stops Update from calling HideMatte.
			upMatte.GetComponent<RectTransform>().sizeDelta = downMatte.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width,0);
			_disableMatte = false;
			
			if(skipButton != null){
				skipButton.GetComponent<Image>().color = new Color(1,1,1,0);
			}	
		}
		// The caption fades out each frame of hiding.
		_enableTexts = false;
		FadeOutText();
	}
	
	/// <summary>
	/// Waits until the source is idle, then plays audioOnStart once and clears the trigger. While
	/// something is still playing it retries on the next frame.
	/// </summary>
	private void PlayeAudioClip(){
		
		if(!GetComponent<AudioSource>().isPlaying){

			if(videoClip != null)
				return;

			GetComponent<AudioSource>().clip = audioOnStart;
			GetComponent<AudioSource>().Play();
			_enableAudioClip = false;
		}
	}
	
	/// <summary>
	/// Example: a caption with time 3 that starts at t=10 begins fading out at 12.8 and hands over
	/// to the next caption after 13. After the last caption, the setter turns the matte off.
	/// </summary>
	private void ShowText(){
		
		if( _showTextStartTime + (matteTexts[_currentText].time - 0.2f) < Time.time)
			FadeOutText();
		
		if(_fadeOutTextDone)
			FadeInText();
		
		// The last caption ending calls the EnableMatte setter with false, which also marks the
		// panel played and may start the tutorial.
		if(_showTextStartTime + matteTexts[_currentText].time < Time.time){
			if(_currentText+1 < matteTexts.Length){
				_fadeOutTextDone = true;
				_currentText ++;
				_showTextStartTime = Time.time;
			}else{
				_enableTexts = false;
				EnableMatte = false;
				_disableMatte = true;
			}
		}
	}
	private void FadeOutText(){
		
		Color tmpColor;
		tmpColor = _matteText.color;
		// A factor of 20 at 60 fps removes about a third of the remaining alpha per frame.
		tmpColor.a = Mathf.Lerp(tmpColor.a,0,Time.deltaTime * 20);
		_matteText.color = tmpColor;
	}
	
	private void FadeInText(){
		
		_matteText.text = matteTexts[_currentText].text;
		
		Color tmpColor;
		tmpColor = _matteText.color;
		tmpColor.a = Mathf.Lerp(tmpColor.a,1,Time.deltaTime * 20);
		
		if(tmpColor.a > 0.99f)
			_fadeOutTextDone = false;
		
		_matteText.color = tmpColor;
	}

	
	/// <summary>
	/// Each frame turns the camera toward the current point and eases the FOV. Once a point's time
	/// has passed it advances. After the last point it takes the return path, slerping back to the
	/// stored rotation and FOV, and stops once the FOV is within 0.05.
	/// </summary>
	private void FOVCameraMovement(){
		
		bool crunch = false;
		
		Vector3 lookTarget = cameraFOVpoints[_currentFOVPoint].point.transform.position;
		
		float targetFOV = cameraFOVpoints[_currentFOVPoint].FOVValue;
		
		if(_CameraFOVChangeStartTime + cameraFOVpoints[_currentFOVPoint].time < Time.time){
			if(_currentFOVPoint+1 < cameraFOVpoints.Length){
				_currentFOVPoint ++;
				_CameraFOVChangeStartTime = Time.time;
				lookTarget = cameraFOVpoints[_currentFOVPoint].point.transform.position;
				targetFOV = cameraFOVpoints[_currentFOVPoint].FOVValue;
			}else{
				
				crunch = true;
				lookTarget = _defaultCameraForward;
				targetFOV = _defaultCameraFOV;
			}
		}

		if(!crunch){
			
			Quaternion newrot;
			newrot = Quaternion.LookRotation(lookTarget - Camera.main.transform.position); 
			
			Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation,newrot, Time.deltaTime * _camRotationLerpSpeed);
		}else{
			
			Camera.main.transform.rotation = Quaternion.Slerp (Camera.main.transform.rotation, _defaultCameraRotation, Time.deltaTime * _camRotationLerpSpeed);
		}
		
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView,targetFOV, Time.deltaTime * _camFOVLerpSpeed);

		// Only the FOV decides the stop, so the rotation may still be short of the default when
		// movement ends.
		if(crunch && Mathf.Abs(Camera.main.fieldOfView - _defaultCameraFOV) < 0.05f){
			
			Camera.main.fieldOfView = _defaultCameraFOV;
			_enableFOVCameraMovement = false;
		}
	}
	
	
	/// <summary>
	/// Started from ShowMatte on every shown frame; one second later it disables steering on
	/// controllable units.
	/// </summary>
	IEnumerator DisableMoveOnMatte(){
		
		yield return new WaitForSeconds(1f);
		
		
		//disable steering and enable it in coroutine while playing matte
		foreach(GameObject player in Players){
			if(player.GetComponent<UnitComponent>().attributes.value < (int)ApexTypes.Enemy1){ // attributes > 8 -> uncontrolable object
				player.GetComponent<SteeringComponent>().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// After a skip, returns the whole seconds from level load to the skip; otherwise returns the
	/// sum of the caption times.
	/// </summary>
	public int AllMatteTime(bool _withFirstAnim){
		int time = 0;
		
		//if player pressed escape
		if(_skipTime > 0){
			// A skip at 7.8 s returns 7.
			time = (int)_skipTime;
			return time;
		}
		
		for(int i = 0; i< matteTexts.Length; i++){
			// With false, the first caption is left out: times 2,3,4,5 give 3+4+5=12.
			if(!_withFirstAnim && i == 0) i++;
			if(i < matteTexts.Length ) time += matteTexts[i].time;
		}
		
		return time;

	}
	
	private IEnumerator FadeOutAudio(){
		
		// Drops 0.1 per frame, so a full volume stops in about 9 frames; the volume is then put
		// back for the next play.
		float volume = GetComponent<AudioSource>().volume;
		while( GetComponent<AudioSource>().volume > 0.1f){
			GetComponent<AudioSource>().volume -= 0.1f;
			yield return 0;	
		}
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = volume;
	}
}
