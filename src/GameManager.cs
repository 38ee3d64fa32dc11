/*
 * Drives scene changes and map-level selection. Awake derives a state from the loaded scene's
 * name. MainMenuScene, MapScene and the static GameState setter load the scene named after a state
 * through the shared LoadScene. LoadScene sends the first entry into a LevelCutScenes level
 * through the StartCutScene scene and stores the target in PlayerPrefs, so SkipCutScene can carry
 * on to it. In the Map state, Update polls the mouse, and a click without drag on an unlocked map
 * point asks MapMenuController to load that level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	public enum GameManagerStateMachine {
		SplashScreen,
		Home,
		Map,
		StartCutScene,
		Level
	}

	public enum GlobalLevelsNames {
		Start = 1,
		Menu,
		Level_01_3x3,
		Level_02_3x3,
		Level_03_4x4,
		Level_04_4x4,
		Level_05_5x5,
		Level_06_5x5,
		Level_07_3x3,
		Level_08_4x4,
		Level_09_5x5,
		Level_10_4x4,
		Level_11_4x4,
		Level_12_4x4,
		Level_13_4x4,
		Level_14_5x5,
		Level_15_5x5,
		Level_16_3x3,
		Level_17_4x4,
		Level_18_4x4,
		Level_19_4x4,
		Level_20_5x5,
		Level_21_4x4,
		Level_22_5x5,
		Level_23_5x5,
		Level_24_5x5,
		Level_25_5x5,
		Level_26_5x5,
		Level_27_5x5,
		Level_28_5x5,
		Level_29_3x3,
		Level_30_4x4,
		Level_31_5x5,
		Level_32_5x5
	}

	private MapMenuController mapMenu;

	public static List<string> LevelCutScenes = new List<string>
	{
		"Snake_lvl1",
		"Earthquake_lvl1",
		"Malpa_lvl1"
	};

	public static string _lastSceneName = "32_5x5";

	private SFXController sfx;
	private static GameManagerStateMachine _currentGameState;
	private string levelName;


	private void Awake() {
		mapMenu = GetComponent<MapMenuController>();

		// Build index 0 is skipped; every later scene needs an object tagged SFX, or the chained
		// GetComponent call throws.
		if (Application.loadedLevel > 0) {
			sfx = GameObject.FindGameObjectWithTag("SFX").GetComponent<SFXController>();
		}

		// Seeds the first level's key with -1 when it has no value yet.
		if (!PlayerPrefs.HasKey("01_3x3"))
			PlayerPrefs.SetInt("01_3x3", -1);

		levelName = Application.loadedLevelName;

		// Normalises the name so Enum.Parse can match it: any name containing Map becomes Map, and
		// the last three characters are cut when a language tag appears, so Home_EN becomes Home.
		if (levelName.Contains("Map") || levelName.Contains("map")) {
			levelName = "Map";
		}

		if (levelName.Contains("_EN") || levelName.Contains("_PL")) {
			levelName = levelName.Substring(0, levelName.Length - 3);
		}

		_currentGameState = (GameManagerStateMachine) System.Enum.Parse(typeof (GameManagerStateMachine), levelName);
	}

	private void Update() {
		if (_currentGameState == GameManagerStateMachine.Map) {
			PlayerMapSceneInput();
		}
	}

	public void MainMenuScene() {
		GameState = GameManagerStateMachine.Home;
	}

	public void MapScene() {
		GameState = GameManagerStateMachine.Map;
	}

	public static GameManagerStateMachine GameState {
		get { return _currentGameState; }
		set {
			_currentGameState = value;
			LoadScene();
		}
	}

	public void SkipCutScene() {
		string sceneName = PlayerPrefs.GetString("StartCutScene");

		LoadScene(sceneName);
	}

	public void ClearAllPrefabs() {
		PlayerPrefs.DeleteAll();
		LoadScene(Application.loadedLevelName);
	}

	public void UnlockAllScenes() {
		var i = 1;
		// i is the index of the current value: indices 0 and 1 (Start, Menu) are skipped, and
		// indices 2 to 33 give Level_01_3x3 to Level_32_5x5, whose six-character Level_ prefix is
		// cut, giving keys such as 01_3x3.
		foreach (GlobalLevelsNames sceneName in System.Enum.GetValues(typeof (GlobalLevelsNames))) {
			if (i >= 2 && i < System.Enum.GetValues(typeof (GlobalLevelsNames)).Length) {
				var scene = (GlobalLevelsNames) System.Enum.GetValues(typeof (GlobalLevelsNames)).GetValue(i);
				PlayerPrefs.SetInt(scene.ToString().Substring(6), -1);
			}

			i++;
		}

		LoadScene(Application.loadedLevelName);
	}

	private static void LoadScene(string levelName = null) {

		if (levelName != null) {
			// The detour happens only while StartCutScene is empty, so later cutscene levels load
			// directly until ClearAllPrefabs erases the key.
			if (LevelCutScenes.Contains(levelName) && PlayerPrefs.GetString("StartCutScene") == string.Empty) {
				PlayerPrefs.SetString("StartCutScene", levelName);

				Application.LoadLevel("StartCutScene");
			} else {
				Application.LoadLevel(levelName);
			}
		} else {
			Application.LoadLevel(_currentGameState.ToString());
		}
	}

	private bool _canLoadLevel = true;

	[SerializeField]
	private float _minDistance = 10f;

	private Vector3 _mouseClickPos = Vector3.zero;

	private void PlayerMapSceneInput() {
		if (EventSystem.current.IsPointerOverGameObject())
			return;

		if (Input.GetMouseButtonDown(0))
			_mouseClickPos = Input.mousePosition;

		// Moving at least _minDistance pixels while held marks the press as a drag, so its release
		// selects nothing; the flag resets on every release.
		if (Input.GetMouseButton(0))
			if (Vector3.Distance(_mouseClickPos, Input.mousePosition) >= _minDistance)
				_canLoadLevel = false;


		if (Input.GetMouseButtonUp(0)) {
			if (_canLoadLevel) {
				RaycastHit hit;
				var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit)) {
					if (hit.collider.name == "Points" && !hit.collider.GetComponent<MapsPoints>().IsLevelLocked &&
					    CameraFollow_mouse.CanDoClick) {
						sfx.Play("ui_click");

						mapMenu.LoadLevel(hit.collider.GetComponent<MapsPoints>().levelNo + 2);

						if (AnalyticsWrapperScript.Instance)
							AnalyticsWrapperScript.Instance.ReturnToScene(hit.collider.GetComponent<MapsPoints>().LevelPoints.ToString(), false);

						hit.collider.transform.parent.GetComponentInChildren<Animator>().SetTrigger("Animate");

						transform.FindChild("exit").gameObject.SetActive(false);
						mapMenu.RemoveMusic();
						}
				}
			}


			_canLoadLevel = true;
		}
	}

	// Fade out Scene

	private IEnumerator FadeOutScene() {
		// Alpha rises by 0.01 per frame, so a fade from 0 takes about 100 frames.
		while (transform.FindChild("FadePanel").GetComponent<CanvasGroup>().alpha < 1.0f) {
			transform.FindChild("FadePanel").GetComponent<CanvasGroup>().alpha += 0.01f;
			yield return null;
		}
	}
}
