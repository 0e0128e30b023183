// Stand-in for the Google Play game services wrapper, a sign-in service not available on these machines:
// IsAvailable and IsLoggedIn answer false (true only after a test's own TestSignIn call), Login reports
// failure on a later frame; show, submit and achievement calls are recorded in Calls.
using System.Collections.Generic;
using UnityEngine;

public static class GooglePlayGameServicesManager
{
	public const string LoginError = "Google Play game services are not available";
	public static readonly List<string> Calls = new List<string>();  // e.g. "ShowAchievements", "SubmitLeaderboardScore(id,12)"

	static bool s_TestSignedIn;

	static GooglePlayGameServicesManager()
	{
		Engine.Resetting += delegate { Calls.Clear(); s_TestSignedIn = false; };
	}

	// Tests only: the player is signed in from now on.
	public static void TestSignIn()
	{
		s_TestSignedIn = true;
	}

	public static bool IsAvailable()
	{
		return s_TestSignedIn;
	}

	public static bool IsLoggedIn()
	{
		return s_TestSignedIn;
	}

	// True: waiting for the answer, which is always a failure.
	public static bool Login(System.Action onSuccess, System.Action<string> onFail)
	{
		if (onFail != null)
			LaterFrame.Run(delegate { onFail(LoginError); });
		return true;
	}

	public static void ShowAchievements()
	{
		Calls.Add("ShowAchievements");
	}

	public static void ShowAllLeaderboards()
	{
		Calls.Add("ShowAllLeaderboards");
	}

	public static void SubmitLeaderboardScore(string leaderboardId, long score, System.Action onSuccess, System.Action<string> onFail)
	{
		Calls.Add("SubmitLeaderboardScore(" + leaderboardId + "," + score + ")");
	}

	public static void UnlockAchievement(string achievementId)
	{
		Calls.Add("UnlockAchievement(" + achievementId + ")");
	}
}
