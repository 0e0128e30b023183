/*
 * Sends a player's score to Google Play Game Services leaderboards: one board for each
 * mission-and-level pair, and one board for each mission that receives the mission's total points.
 * Awake stores the component as the shared instance and builds the ID lookup tables from the
 * fields. SubmitScore indexes those tables with 1-based mission and level numbers. Awake must run
 * before SubmitScore, because the tables stay null until then.
 */
using UnityEngine;
public class LeaderboardManager : MonoBehaviour {
	
	//GPGS
	private static LeaderboardManager s_Instance;
	
	private bool bLOG_LEADERBOARD = false;
	
	/// <summary>
	/// Jagged table holding one row per mission (0-based) and one column per level (0-based). For
	/// example, mission 2 level 3 reads [1][2], which is the value of mANDROID_Leaderboard_m2_3.
	/// </summary>
	private string[][] mANDROID_MissionList;
	/// <summary>
	/// Holds one mission-wide board ID per mission, indexed by mission minus 1.
	/// </summary>
	private string[] mANDROID_WholeMission;
	
	/// <summary>
	/// Holds mission 1's five level board IDs, and becomes row 0 of mANDROID_MissionList in Awake.
	/// </summary>
	private string[] mANDROID_Mission1;
	private string[] mANDROID_Mission2;
	private string[] mANDROID_Mission3;
	private string[] mANDROID_Mission4;
	private string[] mANDROID_Mission5;
	
	private string mIOS_Leaderboard_mission = "id_leaderboard_m";
	private string mIOS_Leaderboard_level = "_Level";
	
	private string mANDROID_Leaderboard_m1 = "YOUR_LEADERBOARD_ID_M1";
	private string mANDROID_Leaderboard_m2 = "YOUR_LEADERBOARD_ID_M2";
	private string mANDROID_Leaderboard_m3 = "YOUR_LEADERBOARD_ID_M3";
	private string mANDROID_Leaderboard_m4 = "YOUR_LEADERBOARD_ID_M4";
	private string mANDROID_Leaderboard_m5 = "YOUR_LEADERBOARD_ID_M5";
	
	private string mANDROID_Leaderboard_m1_1 = "YOUR_LEADERBOARD_ID_M1_1";
	private string mANDROID_Leaderboard_m1_2 = "YOUR_LEADERBOARD_ID_M1_2";
	private string mANDROID_Leaderboard_m1_3 = "YOUR_LEADERBOARD_ID_M1_3";
	private string mANDROID_Leaderboard_m1_4 = "YOUR_LEADERBOARD_ID_M1_4";
	private string mANDROID_Leaderboard_m1_5 = "YOUR_LEADERBOARD_ID_M1_5";
	
	private string mANDROID_Leaderboard_m2_1 = "YOUR_LEADERBOARD_ID_M2_1";
	private string mANDROID_Leaderboard_m2_2 = "YOUR_LEADERBOARD_ID_M2_2";
	private string mANDROID_Leaderboard_m2_3 = "YOUR_LEADERBOARD_ID_M2_3";
	private string mANDROID_Leaderboard_m2_4 = "YOUR_LEADERBOARD_ID_M2_4";
	private string mANDROID_Leaderboard_m2_5 = "YOUR_LEADERBOARD_ID_M2_5";
	
	private string mANDROID_Leaderboard_m3_1 = "YOUR_LEADERBOARD_ID_M3_1";
	private string mANDROID_Leaderboard_m3_2 = "YOUR_LEADERBOARD_ID_M3_2";
	private string mANDROID_Leaderboard_m3_3 = "YOUR_LEADERBOARD_ID_M3_3";
	private string mANDROID_Leaderboard_m3_4 = "YOUR_LEADERBOARD_ID_M3_4";
	private string mANDROID_Leaderboard_m3_5 = "YOUR_LEADERBOARD_ID_M3_5";
	
	private string mANDROID_Leaderboard_m4_1 = "YOUR_LEADERBOARD_ID_M4_1";
	private string mANDROID_Leaderboard_m4_2 = "YOUR_LEADERBOARD_ID_M4_2";
	private string mANDROID_Leaderboard_m4_3 = "YOUR_LEADERBOARD_ID_M4_3";
	private string mANDROID_Leaderboard_m4_4 = "YOUR_LEADERBOARD_ID_M4_4";
	private string mANDROID_Leaderboard_m4_5 = "YOUR_LEADERBOARD_ID_M4_5";
	
	private string mANDROID_Leaderboard_m5_1 = "YOUR_LEADERBOARD_ID_M5_1";
	private string mANDROID_Leaderboard_m5_2 = "YOUR_LEADERBOARD_ID_M5_2";
	private string mANDROID_Leaderboard_m5_3 = "YOUR_LEADERBOARD_ID_M5_3";
	private string mANDROID_Leaderboard_m5_4 = "YOUR_LEADERBOARD_ID_M5_4";
	private string mANDROID_Leaderboard_m5_5 = "YOUR_LEADERBOARD_ID_M5_5";

	/// <summary>
	/// Returns the component whose Awake ran most recently, or null if no Awake has run yet.
	/// </summary>
	public static LeaderboardManager Instance
    {
		get{
			return s_Instance;
		}
	}
	
	public void Awake()
	{
        // Each new instance overwrites this, so only the latest one is reachable through Instance.
        s_Instance = this;

		/////////////Google Play Game//////////////////////////////////
		mANDROID_WholeMission = new string[]{mANDROID_Leaderboard_m1, mANDROID_Leaderboard_m2, mANDROID_Leaderboard_m3, mANDROID_Leaderboard_m4, mANDROID_Leaderboard_m5};
		
		mANDROID_Mission1 = new string[]{mANDROID_Leaderboard_m1_1, mANDROID_Leaderboard_m1_2, mANDROID_Leaderboard_m1_3, mANDROID_Leaderboard_m1_4, mANDROID_Leaderboard_m1_5};
		
		mANDROID_Mission2 = new string[]{mANDROID_Leaderboard_m2_1, mANDROID_Leaderboard_m2_2, mANDROID_Leaderboard_m2_3, mANDROID_Leaderboard_m2_4, mANDROID_Leaderboard_m2_5};
		
		mANDROID_Mission3 = new string[]{mANDROID_Leaderboard_m3_1, mANDROID_Leaderboard_m3_2, mANDROID_Leaderboard_m3_3, mANDROID_Leaderboard_m3_4, mANDROID_Leaderboard_m3_5};
		
		mANDROID_Mission4 = new string[]{mANDROID_Leaderboard_m4_1, mANDROID_Leaderboard_m4_2, mANDROID_Leaderboard_m4_3, mANDROID_Leaderboard_m4_4, mANDROID_Leaderboard_m4_5};
		
		mANDROID_Mission5 = new string[]{mANDROID_Leaderboard_m5_1, mANDROID_Leaderboard_m5_2, mANDROID_Leaderboard_m5_3, mANDROID_Leaderboard_m5_4, mANDROID_Leaderboard_m5_5};
		
		// The row order here must match mission numbers, since SubmitScore picks the row with
		// _Mission - 1.
		mANDROID_MissionList = new string[][]{mANDROID_Mission1, mANDROID_Mission2, mANDROID_Mission3, mANDROID_Mission4, mANDROID_Mission5};
	}
	
	/// <summary>
	/// Expects 1-based mission and level numbers. The level board receives the raw score, while the
	/// mission board receives the mission's accumulated points.
	/// </summary>
	public void SubmitScore(int _score, int _Mission, int _level)
	{
		// Only missions up to 5 have leaderboards. A mission of 0 or less, or a level outside 1 to
		// 5, throws IndexOutOfRangeException below.
		if(_Mission > 5) { return; }
		
		//////////////////////////////////////////////////
		//Submit Level Leaderboard
		//////////////////////////////////////////////////
		string aLeaderBoardID = mANDROID_MissionList[_Mission -1][_level -1];
		// Looks up the mission-wide board in the same 1-based to 0-based way, for example mission
		// 3 reads index 2.
		string aMissionLeaderBoardID = mANDROID_WholeMission[_Mission -1];
		
		// The mission total is read before the login check, so ProgressionManager is required even
		// when nothing is submitted.
		int aPointsInMission = ProgressionManager.Instance.TotalPointsInMission(_Mission -1);
		
		if(bLOG_LEADERBOARD) { }
		
		//=> If the user is logged into Google Play Game account
		if (GooglePlayGameServicesManager.IsAvailable() && GooglePlayGameServicesManager.IsLoggedIn())
		{
            //Level Leaderboard
			GooglePlayGameServicesManager.SubmitLeaderboardScore(aLeaderBoardID, _score, null, null);
            //Mission Leaderboard
			GooglePlayGameServicesManager.SubmitLeaderboardScore(aMissionLeaderBoardID, aPointsInMission, null, null);
		}
	}
}
