// Stand-in for the Game Center service (sign-in, leaderboard, achievements), which is not rebuilt:
// it logs what it is told and keeps it.
using System.Collections.Generic;
using UnityEngine;

public class GameCenter
{
	static GameCenter instance;

	public readonly List<int> reportedScores = new List<int>();
	public readonly Dictionary<string, int> achievements = new Dictionary<string, int>();

	public static GameCenter GetInstance()
	{
		if (instance == null) instance = new GameCenter();
		return instance;
	}

	public void Auth()
	{
		Debug.Log("GameCenter: sign-in requested");
	}

	public void ReportScoreToLeaderboard(int score)
	{
		reportedScores.Add(score);
		Debug.Log("GameCenter: score reported " + score);
	}

	public void AddAchievementProgress(string id, int percent)
	{
		achievements[id] = percent;
		Debug.Log("GameCenter: achievement " + id + " " + percent + "%");
	}
}
