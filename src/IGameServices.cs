/*
 * Declares setup, registration, achievement, star, time and leaderboard calls over lists of nested
 * level and achievement types; four of them also take an isPL flag.
 */
using System.Collections.Generic;

public interface IGameServices
{
	void Init();
	void Register();
	void Unregister();

	void Achieved(List<GameCenterManagerScript.AchievementName> achievements, int id, bool isPL);
	void ResetGameCenter();
	void ShowAchievements();

	void CheckStarsAchieved(List<GameManager.GlobalLevelsNames> chapter1, List<GameManager.GlobalLevelsNames> chapter2, List<GameManager.GlobalLevelsNames> chapter3, bool isPL);
	void CheckJenkiTime(List<GameCenterManagerScript.LevelPair> levels, string level, float t, bool isPL);
	void ShowLeaderboards(List<GameCenterManagerScript.LevelPair> levels,string id, bool isPL);
}
