// Stand-in for the leaderboard and achievement service: keeps and prints what it is given.
using System.Collections.Generic;
using UnityEngine;

public class GameEngineGameCenter : MonoBehaviour
{
	public int leaderboardsShown;
	public List<int> submittedScores = new List<int>();
	public List<int> unlockedAchievements = new List<int>();

	public void ShowLeaderboards()
	{
		leaderboardsShown++;
		Debug.Log("Leaderboards shown");
	}

	public void SubmitScore(int score, int leaderboard)
	{
		submittedScores.Add(score);
		Debug.Log("Score " + score + " submitted to leaderboard " + leaderboard);
	}

	public void UnlockAchievement(int achievementId)
	{
		unlockedAchievements.Add(achievementId);
		Debug.Log("Achievement " + achievementId + " unlocked");
	}
}
