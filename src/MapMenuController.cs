using UnityEngine;
using System.Collections;

/// <summary>
/// The world map's menu side, on the map's Canvas1 beside GameManager and the map's
/// MusicManagerScript: it stands the marker on the block of the last played level and opens the
/// level tapped on the map by its build index once the map and its music have faded out.
/// </summary>
public class MapMenuController : MonoBehaviour
{
	/// <summary>
	/// The marker that stands on the last played level's block.
	/// </summary>
	[SerializeField]
	private MarkerScript _marker;

	/// <summary>
	/// Seconds between the tap on a level and its loading, time for the point's animation and the
	/// music's fade-out.
	/// </summary>
	[SerializeField]
	private float _loadLevelDelay = 1f;

	private Vector3 _currentBlockPosition;
	/// <summary>
	/// Position of the block that PositionPlayer last stood the marker on.
	/// </summary>
	public Vector3 CurrentBlockPosition
	{
		get { return _currentBlockPosition; }
	}

	/// <summary>
	/// After a restart the last played level comes back from the save here, before any map script's
	/// Start reads it (SetMapCubeBlick, the cameras); MapCameraScript's Start does the same, too late
	/// for the others.
	/// </summary>
	void Awake()
	{
		if (PublicStatics.lastPlayedLvl == 0)
			PublicStatics.lastPlayedLvl = PlayerPrefs.GetInt("LastPlayLevel");
	}

	/// <summary>
	/// Stands the marker on the block of level number level (the parent of its MapsPoints). Before
	/// any level was played (0) no point matches, and the marker stays as the scene has it.
	/// </summary>
	public void PositionPlayer(int level)
	{
		foreach (MapsPoints point in FindObjectsOfType<MapsPoints>())
		{
			if (point.levelNo == level)
			{
				_currentBlockPosition = point.transform.parent.position;
				_marker.AttachTo(point.transform.parent);
				_marker.Show();
			}
		}
	}

	/// <summary>
	/// Fades the map out (GameManager's FadeOutScene, on its FadePanel) and loads the level at
	/// buildIndex (its level number plus 2) after _loadLevelDelay.
	/// </summary>
	public void LoadLevel(int buildIndex)
	{
		SendMessage("FadeOutScene");
		StartCoroutine(LoadLevelAfterDelay(buildIndex));
	}

	IEnumerator LoadLevelAfterDelay(int buildIndex)
	{
		yield return new WaitForSeconds(_loadLevelDelay);
		Application.LoadLevel(buildIndex);
	}

	/// <summary>
	/// Fades the map music out.
	/// </summary>
	public void RemoveMusic()
	{
		GetComponent<MusicManagerScript>().Stop();
	}
}
