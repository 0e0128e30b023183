using System.IO;
using System.Collections.Generic;
using UnityEngine;
using RenvoTec;

/// <summary>
/// The player's progress, kept across scenes: worlds (missions) of levels with a LevelData each,
/// medals (the objectives met), world unlocks, the stock of magnets, master keys and unfreezes,
/// and the age and tutorial answers. Saved in the user file ProgressLevelUser.
/// Level 1 of each world is its intro cutscene; the others are played levels (scenes
/// "Level_world_level"). A world unlocks when the medals earned reach its need.
/// </summary>
public class ProgressionManager : BaseManager
{
	/// <summary>
	/// What a played level measures, one medal each. Index into LevelData.m_Objectives.
	/// </summary>
	public enum ObjectiveType
	{
		Finished,
		AllPieces,
		AllGelatines,
		Time
	}

	private const int m_WorldsNb = 6;
	private const int m_LevelsNb = 6;

	// Medals needed for each world, world 1 first
	public int[] m_MedalsNeededToUnlock = new int[m_WorldsNb] { 0, 15, 30, 45, 60, 75 };
	// The Time medal: the level finished within this many seconds
	public float m_TimeObjective = 120.0f;

	// Read and cleared by MissionsScreen's sequence; -1 means none (1-based worlds)
	[HideInInspector] public int m_WorldMedalEarned = -1;
	[HideInInspector] public int m_WorldUnlockEarned = -1;
	[HideInInspector] public bool m_ShowPresidentMedals = false;
	[HideInInspector] public bool m_Mission4Completed = false;
	[HideInInspector] public bool m_Mission6Completed = false;
	[HideInInspector] public bool m_ScrollToComingSoon = false;

	// Stock
	public int m_Magnets = 0;
	public int m_MasterKeys = 0;
	public int m_Unfreezes = 0;
	public bool m_MagnetsUnlimited = false;
	public bool m_MasterKeysUnlimited = false;
	public bool m_UnfreezesUnlimited = false;

	// Counters
	public int m_UFOFoundCnt = 0;
	public int m_CovertonCnt = 0;
	public int m_FrozenCnt = 0;

	private List<LevelData>[] m_Levels;
	private bool[] m_WorldPlayed;
	private bool[] m_UFOClicked;
	private bool m_Bought;
	private bool m_AgeAsked;
	private bool m_Over13;
	private bool m_GeneralIntro;
	private bool m_TutoFrozenDone;

	private int m_CurrentWorld = 1;
	private int m_CurrentLevel = 1;

	private static ProgressionManager m_Instance = null;

	public static ProgressionManager Instance
	{
		get { return m_Instance; }
	}

	#region Unity

	protected override void Awake()
	{
		base.Awake();
		if (m_Instance == null)
		{
			m_Instance = this;
		}

		ResetData();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	void Start()
	{
		if (m_Instance != this)
		{
			return;
		}

		Register();
	}

	#endregion

	#region Worlds and levels

	public int CurrentWorld
	{
		get { return m_CurrentWorld; }
		set { m_CurrentWorld = value; }
	}

	public int CurrentLevel
	{
		get { return m_CurrentLevel; }
	}

	// The worlds plus the "coming soon" slot
	public int WorldsCount
	{
		get { return m_WorldsNb + 1; }
	}

	public int IntroCutsceneLevel
	{
		get { return 1; }
	}

	/// <summary>
	/// The level's data, or null outside the worlds (1-based world and level).
	/// </summary>
	public LevelData GetLevelData(int i_World, int i_Level)
	{
		if (i_World < 1 || i_World > m_WorldsNb || i_Level < 1 || i_Level > m_LevelsNb)
		{
			return null;
		}

		return m_Levels[i_World - 1][i_Level - 1];
	}

	public bool IsWorldUnlocked(int i_World)
	{
		LevelData first = GetLevelData(i_World, 1);
		return first != null && first.m_LevelUnlocked;
	}

	public bool WorldPlayed(int i_World)
	{
		return m_WorldPlayed[i_World - 1];
	}

	public void CurrentWorldPlayed()
	{
		m_WorldPlayed[m_CurrentWorld - 1] = true;
	}

	public int MedalsEarned()
	{
		int medals = 0;
		foreach (List<LevelData> world in m_Levels)
		{
			foreach (LevelData level in world)
			{
				medals += level.NbObjectivesCompleted();
			}
		}
		return medals;
	}

	public int MedalsLeftToUnlock(int i_World)
	{
		if (i_World < 1 || i_World > m_WorldsNb)
		{
			return 0;
		}

		return Mathf.Max(0, m_MedalsNeededToUnlock[i_World - 1] - MedalsEarned());
	}

	/// <summary>
	/// The presidential medal: every medal of the world's played levels.
	/// </summary>
	public bool HasWorldMedal(int i_World)
	{
		if (i_World < 1 || i_World > m_WorldsNb)
		{
			return false;
		}

		for (int level = IntroCutsceneLevel + 1; level <= m_LevelsNb; level++)
		{
			if (GetLevelData(i_World, level).NbObjectivesCompleted() < 4)
			{
				return false;
			}
		}
		return true;
	}

	// 0-based mission index
	public int TotalPointsInMission(int i_Mission)
	{
		int points = 0;
		if (i_Mission >= 0 && i_Mission < m_WorldsNb)
		{
			foreach (LevelData level in m_Levels[i_Mission])
			{
				points += level.m_TotalPoints;
			}
		}
		return points;
	}

	/// <summary>
	/// Loads the scene "Level_world_level" once the pending transition has run.
	/// </summary>
	public void GotoLevel(int i_World, int i_Level)
	{
		m_CurrentWorld = i_World;
		m_CurrentLevel = i_Level;
		StartCoroutine(ApplicationManager.Load("Level_" + i_World + "_" + i_Level));
	}

	/// <summary>
	/// The next level of the current world; after the last one, the missions screen.
	/// </summary>
	public void NextLevel()
	{
		if (m_CurrentLevel < m_LevelsNb)
		{
			GotoLevel(m_CurrentWorld, m_CurrentLevel + 1);
		}
		else
		{
			ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MissionsScreen);
		}
	}

	public bool NextLevelLocked()
	{
		LevelData next = GetLevelData(m_CurrentWorld, m_CurrentLevel + 1);
		return next == null || !next.m_LevelUnlocked;
	}

	/// <summary>
	/// Ends the current level: in a played level its objectives are met from LevelManager's counts;
	/// the level is completed, the next one unlocked, and every world whose need is met unlocked.
	/// Sets the flags the missions screen shows.
	/// </summary>
	public void EndLevel()
	{
		LevelData level = GetLevelData(m_CurrentWorld, m_CurrentLevel);
		bool wasCompleted = level.m_LevelCompleted;
		bool hadMedal = HasWorldMedal(m_CurrentWorld);

		LevelData result = new LevelData();
		LevelManager levelManager = LevelManager.Instance;
		if (levelManager != null)
		{
			result.ValidateStar(ObjectiveType.Finished);
			if (levelManager.PiecesAbsorbed >= levelManager.MaxPieces)
			{
				result.ValidateStar(ObjectiveType.AllPieces);
			}
			if (levelManager.GelatinesAbsorbed >= levelManager.MaxGelatines)
			{
				result.ValidateStar(ObjectiveType.AllGelatines);
			}
			if (levelManager.GetTimePlay() <= m_TimeObjective)
			{
				result.ValidateStar(ObjectiveType.Time);
			}
			result.SetPoints(levelManager.PiecesAbsorbed * 100 + levelManager.GelatinesAbsorbed * 10);
		}

		if (level.m_LevelUnlocked)
		{
			result.SetUnlocked();
			result.SetCompleted();
		}
		level.AddData(result);

		LevelData next = GetLevelData(m_CurrentWorld, m_CurrentLevel + 1);
		if (next != null && level.m_LevelCompleted)
		{
			next.SetUnlocked();
		}

		// The world's last level done for the first time
		if (!wasCompleted && level.m_LevelCompleted && m_CurrentLevel == m_LevelsNb)
		{
			m_ShowPresidentMedals = true;
			m_Mission4Completed |= m_CurrentWorld == 4;
			m_Mission6Completed |= m_CurrentWorld == 6;
		}

		if (!hadMedal && HasWorldMedal(m_CurrentWorld))
		{
			m_WorldMedalEarned = m_CurrentWorld;
		}

		int medals = MedalsEarned();
		for (int world = 1; world <= m_WorldsNb; world++)
		{
			if (!IsWorldUnlocked(world) && medals >= m_MedalsNeededToUnlock[world - 1])
			{
				GetLevelData(world, 1).SetUnlocked();
				m_WorldUnlockEarned = world;
			}
		}
	}

	public void SaveLevel()
	{
		ProfileManager.Instance.SaveDataToFile(ProfileManager.UserFiles.ProgressLevelUser);
	}

	public void CheatUnlockMission(int i_Mission)
	{
		for (int level = 1; level <= m_LevelsNb; level++)
		{
			GetLevelData(i_Mission, level).SetUnlocked();
		}
	}

	public void CheatUnlockAll()
	{
		for (int world = 1; world <= m_WorldsNb; world++)
		{
			CheatUnlockMission(world);
		}
	}

	#endregion

	#region Stock

	public void AddMagnets(int i_Qty)
	{
		m_Magnets += i_Qty;
	}

	public void AddMasterKeys(int i_Qty)
	{
		m_MasterKeys += i_Qty;
	}

	public void AddUnfreezes(int i_Qty)
	{
		m_Unfreezes += i_Qty;
	}

	public void MagnetsUnlimited()
	{
		m_MagnetsUnlimited = true;
	}

	public void MasterKeysUnlimited()
	{
		m_MasterKeysUnlimited = true;
	}

	public void UnfreezesUnlimited()
	{
		m_UnfreezesUnlimited = true;
	}

	public void UseMasterKey()
	{
		Use(ref m_MasterKeys, m_MasterKeysUnlimited);
	}

	public bool UseMagnet()
	{
		return Use(ref m_Magnets, m_MagnetsUnlimited);
	}

	public bool UseUnfreeze()
	{
		return Use(ref m_Unfreezes, m_UnfreezesUnlimited);
	}

	/// <summary>
	/// Spends one of the stock unless it is unlimited; false when none is held.
	/// </summary>
	private bool Use(ref int io_Stock, bool i_Unlimited)
	{
		if (i_Unlimited)
		{
			return true;
		}
		if (io_Stock > 0)
		{
			io_Stock--;
			return true;
		}
		return false;
	}

	#endregion

	#region Player answers and counters

	public bool Bought
	{
		get { return m_Bought; }
		set { m_Bought = value; }
	}

	public bool AgeAsked
	{
		get { return m_AgeAsked; }
		set { m_AgeAsked = value; }
	}

	public bool Over13
	{
		get { return m_Over13; }
		set { m_Over13 = value; }
	}

	// The General's introduction on the main menu, shown once
	public bool GeneralIntro
	{
		get { return m_GeneralIntro; }
		set { m_GeneralIntro = value; }
	}

	public bool IsTutoFrozenDone()
	{
		return m_TutoFrozenDone;
	}

	public void SetTutoFrozenDone()
	{
		m_TutoFrozenDone = true;
	}

	// True while the current level's UFO has not been clicked
	public bool UFOInLevel()
	{
		return !m_UFOClicked[LevelIndex()];
	}

	public void UFOClicked()
	{
		m_UFOClicked[LevelIndex()] = true;
	}

	public void incUFOFound()
	{
		m_UFOFoundCnt++;
	}

	public void incCovertonCnt()
	{
		m_CovertonCnt++;
	}

	public void incFrozenCnt()
	{
		m_FrozenCnt++;
	}

	private int LevelIndex()
	{
		return (m_CurrentWorld - 1) * m_LevelsNb + m_CurrentLevel - 1;
	}

	#endregion

	#region ProfileManager

	public void Register()
	{
		ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.Progression, LoadGame, SaveGame, ResetData), ProfileManager.UserFiles.ProgressLevelUser);
	}

	/// <summary>
	/// A new game: only the first world's first level is open.
	/// </summary>
	public void ResetData()
	{
		m_Levels = new List<LevelData>[m_WorldsNb];
		for (int world = 0; world < m_WorldsNb; world++)
		{
			m_Levels[world] = new List<LevelData>();
			for (int level = 0; level < m_LevelsNb; level++)
			{
				m_Levels[world].Add(new LevelData());
			}
		}
		m_Levels[0][0].SetUnlocked();

		m_WorldPlayed = new bool[m_WorldsNb];
		m_UFOClicked = new bool[m_WorldsNb * m_LevelsNb];
		m_Magnets = m_MasterKeys = m_Unfreezes = 0;
		m_MagnetsUnlimited = m_MasterKeysUnlimited = m_UnfreezesUnlimited = false;
		m_UFOFoundCnt = m_CovertonCnt = m_FrozenCnt = 0;
		m_Bought = m_AgeAsked = m_Over13 = m_TutoFrozenDone = false;
		m_GeneralIntro = true;
		m_WorldMedalEarned = m_WorldUnlockEarned = -1;
		m_ShowPresidentMedals = m_Mission4Completed = m_Mission6Completed = m_ScrollToComingSoon = false;
	}

	/// <summary>
	/// Order must match LoadGame: the levels by world, the worlds played, the UFOs, the stock, the
	/// answers, the counters.
	/// </summary>
	public void SaveGame(BinaryWriter ao_OutputStream)
	{
		foreach (List<LevelData> world in m_Levels)
		{
			DravatroSerializerClass<List<LevelData>, LevelData>.Write(ao_OutputStream, world);
		}
		foreach (bool played in m_WorldPlayed)
		{
			DravatroSerializer<bool>.Write(ao_OutputStream, played);
		}
		foreach (bool clicked in m_UFOClicked)
		{
			DravatroSerializer<bool>.Write(ao_OutputStream, clicked);
		}

		int[] ints = { m_Magnets, m_MasterKeys, m_Unfreezes, m_UFOFoundCnt, m_CovertonCnt, m_FrozenCnt };
		foreach (int value in ints)
		{
			DravatroSerializer<int>.Write(ao_OutputStream, value);
		}

		bool[] bools = { m_MagnetsUnlimited, m_MasterKeysUnlimited, m_UnfreezesUnlimited, m_Bought, m_AgeAsked, m_Over13, m_GeneralIntro, m_TutoFrozenDone };
		foreach (bool value in bools)
		{
			DravatroSerializer<bool>.Write(ao_OutputStream, value);
		}
	}

	public void LoadGame(BinaryReader ao_InputStream)
	{
		for (int world = 0; world < m_WorldsNb; world++)
		{
			DravatroSerializerClass<List<LevelData>, LevelData>.Read(ao_InputStream, out m_Levels[world]);
		}
		for (int i = 0; i < m_WorldPlayed.Length; i++)
		{
			DravatroSerializer<bool>.Read(ao_InputStream, ref m_WorldPlayed[i]);
		}
		for (int i = 0; i < m_UFOClicked.Length; i++)
		{
			DravatroSerializer<bool>.Read(ao_InputStream, ref m_UFOClicked[i]);
		}

		DravatroSerializer<int>.Read(ao_InputStream, ref m_Magnets);
		DravatroSerializer<int>.Read(ao_InputStream, ref m_MasterKeys);
		DravatroSerializer<int>.Read(ao_InputStream, ref m_Unfreezes);
		DravatroSerializer<int>.Read(ao_InputStream, ref m_UFOFoundCnt);
		DravatroSerializer<int>.Read(ao_InputStream, ref m_CovertonCnt);
		DravatroSerializer<int>.Read(ao_InputStream, ref m_FrozenCnt);

		DravatroSerializer<bool>.Read(ao_InputStream, ref m_MagnetsUnlimited);
		DravatroSerializer<bool>.Read(ao_InputStream, ref m_MasterKeysUnlimited);
		DravatroSerializer<bool>.Read(ao_InputStream, ref m_UnfreezesUnlimited);
		DravatroSerializer<bool>.Read(ao_InputStream, ref m_Bought);
		DravatroSerializer<bool>.Read(ao_InputStream, ref m_AgeAsked);
		DravatroSerializer<bool>.Read(ao_InputStream, ref m_Over13);
		DravatroSerializer<bool>.Read(ao_InputStream, ref m_GeneralIntro);
		DravatroSerializer<bool>.Read(ao_InputStream, ref m_TutoFrozenDone);
	}

	#endregion
}
