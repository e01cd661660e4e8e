// Stand-in for the game's Google Play Games service (Achievements): never signed in; unlocks, increments
// and scores are kept in memory and printed.
using System;
using System.Collections.Generic;

public static class Achievements
{
	public static readonly HashSet<string> Unlocked = new HashSet<string>();
	public static readonly Dictionary<string, int> Steps = new Dictionary<string, int>();
	public static readonly List<int> Scores = new List<int>();
	public static bool LoggedIn { get { return false; } }
	public static bool UserWantsToAutoLogin { get { return false; } }
	public static void Login() { Console.WriteLine("Play Games: sign-in is not available"); }
	public static void UnlockAchievement(string id)
	{
		if (Unlocked.Add(id)) Console.WriteLine("Achievement unlocked: " + id);
	}
	public static void IncrementAchievement(string id, int steps)
	{
		int n;
		Steps.TryGetValue(id, out n);
		Steps[id] = n + steps;
		Console.WriteLine("Achievement " + id + " +" + steps + " = " + Steps[id]);
	}
	public static void UpdateScore(int score) { Scores.Add(score); Console.WriteLine("Score submitted: " + score); }
	public static void ShowAchievementList() { Console.WriteLine("Achievements: " + string.Join(", ", Unlocked)); }
	public static void ShowLeaderboard() { Console.WriteLine("Leaderboard: " + string.Join(", ", Scores)); }
}
