using UnityEngine;
using System.Collections;
using Apex.Units;

/// <summary>
/// Per-level state on the HUD object tagged "Canvas1": ends the level once, with success or
/// failure, counts the pictures left to collect and switches the selected character.
/// Success saves the level's points (1 to 3, by time) under its save key, opens the next level,
/// shows the time on "SuccessPanel" and orbits the camera to the next level; failure shows
/// "FailedPanel", then loads the level again. Both panels, and "Halftone" behind them, are
/// children of this object.
/// </summary>
public class GameControler : MonoBehaviour
{
	public static GameControler Instance;

	[SerializeField, Tooltip("Seconds to finish the level in for 3 points")]
	float _timeForThreePoints = 60f;
	[SerializeField, Tooltip("Seconds to finish the level in for 2 points; slower gives 1")]
	float _timeForTwoPoints = 120f;
	[SerializeField, Tooltip("Seconds the failed panel shows before the level starts again")]
	float _failedPanelTime = 2f;

	/// <summary>
	/// Pictures still to collect; the goal reacts only at 0.
	/// </summary>
	[System.NonSerialized]
	public int itemsLeftToForCollection;

	/// <summary>
	/// Cleared while the goal stands on a cracked field: no success until it is set again.
	/// </summary>
	[System.NonSerialized]
	public bool CanEndLevel = true;

	bool _hasLevelEnded;
	bool _hasLevelSuccess;

	public bool HasLevelEnded { get { return _hasLevelEnded; } }
	public bool HasLevelSuccess { get { return _hasLevelSuccess; } }

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// points: the points to save, 1 to 3; 0, as every caller passes, scores by time.
	/// </summary>
	public void LevelSuccess(float delay, int points)
	{
		if (_hasLevelEnded || !CanEndLevel)
			return;

		_hasLevelEnded = true;
		_hasLevelSuccess = true;

		float time = Time.timeSinceLevelLoad;
		if (points <= 0)
			points = time <= _timeForThreePoints ? 3 : time <= _timeForTwoPoints ? 2 : 1;

		StartCoroutine(ShowSuccess(delay, time, SaveProgress(points, time)));
	}

	public void LevelFailed(float delay)
	{
		if (_hasLevelEnded)
			return;

		_hasLevelEnded = true;
		StartCoroutine(ShowFailed(delay));
	}

	/// <summary>
	/// id: the character's PlayerSwitcher._myID. It becomes the selected unit, the one a tap on
	/// the board moves.
	/// </summary>
	public void SwitchPlayer(int id)
	{
		PublicStatics.unit = PublicStatics._UnitsTab[id];

		foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
		{
			PlayerSwitcher switcher = player.GetComponent<PlayerSwitcher>();
			if (switcher == null)
				continue;

			bool selected = switcher._myID == id;
			player.GetComponent<UnitComponent>().isSelected = selected;
			if (switcher.SwitchAnimation != null)
			{
				switcher.SwitchAnimation.SetBool("Activate", selected);
				switcher.SwitchAnimation.SetBool("Deactivate", !selected);
			}
		}
	}

	/// <summary>
	/// mode "out" fades the character's materials out over a second, any other mode fades them in.
	/// </summary>
	public void ChangeMaterial(GameObject player, string mode)
	{
		StartCoroutine(Fade(player.GetComponentsInChildren<Renderer>(), mode == "out" ? 0f : 1f));
	}

	IEnumerator Fade(Renderer[] renderers, float alpha)
	{
		float start = Time.time;
		float t = 0f;
		while (t < 1f)
		{
			yield return null;
			t = Mathf.Min(1f, Time.time - start);
			foreach (Renderer r in renderers)
			{
				if (r == null)
					continue;
				Color c = r.material.color;
				c.a = Mathf.Lerp(1f - alpha, alpha, t);
				r.material.color = c;
			}
		}
	}

	/// <summary>
	/// A level's save key is its GameManager.GlobalLevelsNames name without "Level_"; the enum's
	/// values are the levels' build indices. Null for a scene that is no map level.
	/// </summary>
	static string LevelKey(int buildIndex)
	{
		if (buildIndex < (int)GameManager.GlobalLevelsNames.Level_01_3x3 || !System.Enum.IsDefined(typeof(GameManager.GlobalLevelsNames), buildIndex))
			return null;
		return ((GameManager.GlobalLevelsNames)buildIndex).ToString().Substring(6);
	}

	/// <summary>
	/// Keeps the best points and time of the level, opens the next level as new (-10) if it was
	/// locked and marks this level as the last played. Returns the previous best time, or 0 when
	/// this time is the new best.
	/// </summary>
	float SaveProgress(int points, float time)
	{
		string key = LevelKey(Application.loadedLevel);
		if (key == null)
			return 0f;

		if (PlayerPrefs.GetInt(key) < points)
			PlayerPrefs.SetInt(key, points);

		string next = LevelKey(Application.loadedLevel + 1);
		if (next != null && PlayerPrefs.GetInt(next) == 0)
			PlayerPrefs.SetInt(next, -10);

		PublicStatics.lastPlayedLvl = Application.loadedLevel - 2;
		PlayerPrefs.SetInt("LastPlayLevel", PublicStatics.lastPlayedLvl);

		float best = PlayerPrefs.GetFloat("BestTime_" + key);
		if (best != 0f && best <= time)
			return best;

		PlayerPrefs.SetFloat("BestTime_" + key, time);
		return 0f;
	}

	IEnumerator ShowSuccess(float delay, float time, float best)
	{
		yield return new WaitForSeconds(delay);

		ShowPanel("SuccessPanel");

		DisplayTimeScore score = GetComponentInChildren<DisplayTimeScore>();
		if (score != null)
			score.SetTimeScore(time, best);

		// The last level (GameManager._lastSceneName) has no next level to orbit to.
		if (LevelKey(Application.loadedLevel) != GameManager._lastSceneName)
			OrbitToNextLevel.OrbitLevel = true;
	}

	IEnumerator ShowFailed(float delay)
	{
		yield return new WaitForSeconds(delay);

		ShowPanel("FailedPanel");

		yield return new WaitForSeconds(_failedPanelTime);
		Application.LoadLevel(Application.loadedLevel);
	}

	void ShowPanel(string panelName)
	{
		Transform halftone = transform.FindChild("Halftone");
		if (halftone != null)
			halftone.gameObject.SetActive(true);

		Transform panel = transform.FindChild(panelName);
		if (panel != null)
			panel.gameObject.SetActive(true);
	}
}
