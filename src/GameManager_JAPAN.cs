/*
 * Fills the same scene-flow and map-selection role as GameManager, with its own static state.
 * Awake parses the loaded scene's name directly into a state, so the name must match a
 * GameManagerStateMachine member exactly. LoadScene, the GameState setter and the cutscene detour
 * stored under the StartCutScene key work as in GameManager. Map input works as a single-tap
 * latch: the first release over an unlocked point under a Container root starts that level and
 * stops further map input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_JAPAN : MonoBehaviour {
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
		Level_18_5x5,
		Level_19_4x4,
		Level_20_5x5,
		Level_21_5x5,
		Level_22_5x5,
		Level_23_5x5,
		Level_24_5x5
	}

	private MapMenuController mapMenu;

	public static List<string> LevelCutScenes = new List<string>
	{
		"Snake_lvl1",
		"Earthquake_lvl1",
		"Malpa_lvl1"
	};

	public static string _lastSceneName = "24_5x5";

	private SFXController sfx;
	private static GameManagerStateMachine _currentGameState;


	private void Awake() {
		mapMenu = GetComponent<MapMenuController>();

		if (Application.loadedLevel > 0) {
			sfx = GameObject.FindGameObjectWithTag("SFX").GetComponent<SFXController>();
		}

		if (!PlayerPrefs.HasKey("01_3x3"))
			PlayerPrefs.SetInt("01_3x3", -1);

		// Unlike GameManager, no Map variant or language suffix is normalised away, so such scene
		// names make Enum.Parse throw.
		_currentGameState = (GameManagerStateMachine) System.Enum.Parse(typeof (GameManagerStateMachine), Application.loadedLevelName);
	}

	private void Update() {
		if (_currentGameState == GameManagerStateMachine.Map && !_hasTouchedOnce) {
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
		// Iterates GameManager.GlobalLevelsNames, skipping Start and Menu, and writes -1 under its
		// 32 keys, 01_3x3 through 32_5x5.
		foreach (GameManager.GlobalLevelsNames sceneName in System.Enum.GetValues(typeof (GameManager.GlobalLevelsNames))) {
			if (i >= 2 && i < System.Enum.GetValues(typeof (GameManager.GlobalLevelsNames)).Length) {
				var scene = (GameManager.GlobalLevelsNames) System.Enum.GetValues(typeof (GameManager.GlobalLevelsNames)).GetValue(i);
				PlayerPrefs.SetInt(scene.ToString().Substring(6), -1);
			}

			i++;
		}

		LoadScene(Application.loadedLevelName);
	}

	private static void LoadScene(string levelName = null) {

		if (levelName != null) {
			// The detour happens only while StartCutScene is empty; SkipCutScene later passes the
			// stored name back, which then loads directly.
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

	/// <summary>
	/// Set after the first accepted tap and never cleared here, so this component handles at most
	/// one level selection.
	/// </summary>
	private bool _hasTouchedOnce;

	private void PlayerMapSceneInput() {
		// There is no drag or UI check here; any release counts.
		if (!_hasTouchedOnce && Input.GetMouseButtonUp(0)) {
			RaycastHit hit;
			
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if (Physics.Raycast(ray, out hit)) {
				// The point is recognised by its root object's tag rather than its name. It must
				// also carry MapsPoints and be unlocked, and CameraFollow_mouse must allow clicks.
				if (hit.collider.transform.root.tag == "Container" && !hit.collider.GetComponent<MapsPoints>().IsLevelLocked &&
				    CameraFollow_mouse.CanDoClick) {
					_hasTouchedOnce = true;
					sfx.Play("ui_click");
					
					mapMenu.LoadLevel(hit.collider.GetComponent<MapsPoints>().levelNo + 2);
					
					hit.collider.transform.parent.GetComponentInChildren<Animator>().SetTrigger("Animate");
					
					transform.FindChild("exit").gameObject.SetActive(false);
					mapMenu.RemoveMusic();
				}
			}
		}
	}

	// Fade out Scene

	private IEnumerator FadeOutScene() {
		while (transform.FindChild("FadePanel").GetComponent<CanvasGroup>().alpha < 1.0f) {
			transform.FindChild("FadePanel").GetComponent<CanvasGroup>().alpha += 0.01f;
			yield return null;
		}
	}
}
