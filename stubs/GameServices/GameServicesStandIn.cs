// Stand-in (not a platform service): the game service (Game Center / Google Play) behind IGameServices.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain stand-in for the platform's game service: it signs in to nothing and talks to no server.
/// Each call is logged with Debug.Log and what it was told is kept, so a test can read it back.
/// </summary>
public class GameServicesStandIn : IGameServices
{
	/// <summary>Achievement ids unlocked since the last ResetGameCenter, in order, each once.</summary>
	public readonly List<int> AchievedIds = new List<int>();
	/// <summary>The last time reported per level (CheckJenkiTime).</summary>
	public readonly Dictionary<string, float> ReportedTimes = new Dictionary<string, float>();
	public bool Initialized, Registered;
	/// <summary>isPL of the last call that passed it.</summary>
	public bool LastIsPL;
	public int StarsChecks, AchievementsShown;
	/// <summary>The leaderboard id last asked to be shown.</summary>
	public string LastLeaderboardShown;

	public void Init()
	{
		Initialized = true;
		Debug.Log("GameServices: Init (stand-in, no sign-in)");
	}

	public void Register()
	{
		Registered = true;
		Debug.Log("GameServices: Register");
	}

	public void Unregister()
	{
		Registered = false;
		Debug.Log("GameServices: Unregister");
	}

	public void Achieved(List<GameCenterManagerScript.AchievementName> achievements, int id, bool isPL)
	{
		LastIsPL = isPL;
		if (!AchievedIds.Contains(id))
			AchievedIds.Add(id);
		Debug.Log("GameServices: Achieved " + id + " (isPL " + isPL + ")");
	}

	public void ResetGameCenter()
	{
		AchievedIds.Clear();
		ReportedTimes.Clear();
		Debug.Log("GameServices: ResetGameCenter");
	}

	public void ShowAchievements()
	{
		AchievementsShown++;
		Debug.Log("GameServices: ShowAchievements");
	}

	public void CheckStarsAchieved(List<GameManager.GlobalLevelsNames> chapter1, List<GameManager.GlobalLevelsNames> chapter2, List<GameManager.GlobalLevelsNames> chapter3, bool isPL)
	{
		LastIsPL = isPL;
		StarsChecks++;
		Debug.Log("GameServices: CheckStarsAchieved (" + Count(chapter1) + ", " + Count(chapter2) + ", " + Count(chapter3) + " levels, isPL " + isPL + ")");
	}

	public void CheckJenkiTime(List<GameCenterManagerScript.LevelPair> levels, string level, float t, bool isPL)
	{
		LastIsPL = isPL;
		ReportedTimes[level ?? ""] = t;
		Debug.Log("GameServices: CheckJenkiTime " + level + " " + t + " (isPL " + isPL + ")");
	}

	public void ShowLeaderboards(List<GameCenterManagerScript.LevelPair> levels, string id, bool isPL)
	{
		LastIsPL = isPL;
		LastLeaderboardShown = id;
		Debug.Log("GameServices: ShowLeaderboards " + id + " (isPL " + isPL + ")");
	}

	static int Count<T>(List<T> list)
	{
		return list == null ? 0 : list.Count;
	}
}
