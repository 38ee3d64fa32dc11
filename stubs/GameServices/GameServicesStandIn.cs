// Stand-in (not a platform service): the game service (Game Center / Google Play) behind IGameServices.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain stand-in for the platform's game service: it signs in to nothing and talks to no server.
/// Each call is logged with Debug.Log, so a test or the example can read it back.
/// </summary>
public class GameServicesStandIn : IGameServices
{
	public void Init()
	{
		Debug.Log("GameServices: Init (stand-in, no sign-in)");
	}

	public void Register()
	{
		Debug.Log("GameServices: Register");
	}

	public void Unregister()
	{
		Debug.Log("GameServices: Unregister");
	}

	public void Achieved(List<GameCenterManagerScript.AchievementName> achievements, int id, bool isPL)
	{
		Debug.Log("GameServices: Achieved " + id + " (isPL " + isPL + ")");
	}

	public void ResetGameCenter()
	{
		Debug.Log("GameServices: ResetGameCenter");
	}

	public void ShowAchievements()
	{
		Debug.Log("GameServices: ShowAchievements");
	}

	public void CheckStarsAchieved(List<GameManager.GlobalLevelsNames> chapter1, List<GameManager.GlobalLevelsNames> chapter2, List<GameManager.GlobalLevelsNames> chapter3, bool isPL)
	{
		Debug.Log("GameServices: CheckStarsAchieved (isPL " + isPL + ")");
	}

	public void CheckJenkiTime(List<GameCenterManagerScript.LevelPair> levels, string level, float t, bool isPL)
	{
		Debug.Log("GameServices: CheckJenkiTime " + level + " " + t + " (isPL " + isPL + ")");
	}

	public void ShowLeaderboards(List<GameCenterManagerScript.LevelPair> levels, string id, bool isPL)
	{
		Debug.Log("GameServices: ShowLeaderboards " + id + " (isPL " + isPL + ")");
	}
}
