using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton over the platform's game service (IGameServices): it creates the service
/// and passes achievements on to it by id. The first instance survives scene loads and any later
/// copy destroys its own GameObject.
/// </summary>
public class GameCenterManagerScript : MonoBehaviour
{
	/// <summary>
	/// Achievements that callers name rather than give by number.
	/// </summary>
	public enum GameCenterAchievementsENUM
	{
		KillMoukaByEarth
	}

	/// <summary>
	/// An entry of the achievement list that the game service is handed (IGameServices).
	/// </summary>
	[System.Serializable]
	public class AchievementName
	{
	}

	/// <summary>
	/// An entry of the level to leaderboard list that the game service is handed (IGameServices).
	/// </summary>
	[System.Serializable]
	public class LevelPair
	{
	}

	/// <summary>
	/// The Polish build, which has its own achievements and leaderboards on the service.
	/// </summary>
	[SerializeField]
	private bool _isPL;

	[SerializeField]
	private List<AchievementName> _achievements = new List<AchievementName>();

	private IGameServices _gameServices;

	// Singleton
	static GameCenterManagerScript gInstance = null;
	public static GameCenterManagerScript Instance
	{
		get
		{
			return gInstance;
		}
	}

	/// <summary>
	/// Instance stays null until some Awake has run, so callers check it before use.
	/// </summary>
	void Awake()
	{
		if (gInstance == null)
		{
			gInstance = this;
			_gameServices = new GameServicesStandIn();
			_gameServices.Init();
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void Achieved(int id)
	{
		_gameServices.Achieved(_achievements, id, _isPL);
	}
}
