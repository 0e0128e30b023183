using System.Collections;
using UnityEngine;

/// <summary>
/// The level's counters and state: jellies and pieces absorbed out of those placed in the level
/// (counted at Start), play time, pause and end. Starts the level once its objects have started
/// and the player has registered, and ends it when the player reaches the open exit.
/// </summary>
public class LevelManager : MonoBehaviour
{
	private static LevelManager m_Instance;
	public static LevelManager Instance { get { return m_Instance; } }

	private bool m_IsPaused;
	private bool m_GameHasEnded;
	private bool m_ScreenLocked;
	private bool m_LevelStarted;

	private int m_GelatinesAbsorbed;
	private int m_MaxGelatines;
	private int m_PiecesAbsorbed;
	private int m_MaxPieces;

	private float m_TimePlay;

	// The leaderboards have 5 levels a world
	private const int m_LeaderboardLevels = 5;

	public bool IsPaused
	{
		get { return m_IsPaused; }
	}

	public bool GameHasEnded
	{
		get { return m_GameHasEnded; }
	}

	public bool ScreenLocked
	{
		get { return m_ScreenLocked; }
	}

	public int GelatinesAbsorbed
	{
		get { return m_GelatinesAbsorbed; }
	}

	public int MaxGelatines
	{
		get { return m_MaxGelatines; }
	}

	public int PiecesAbsorbed
	{
		get { return m_PiecesAbsorbed; }
	}

	public int MaxPieces
	{
		get { return m_MaxPieces; }
	}

	void Awake()
	{
		m_Instance = this;
	}

	void Start()
	{
		m_MaxGelatines = FindObjectsOfType(typeof(CollectableGelatine)).Length;
		m_MaxPieces = FindObjectsOfType(typeof(CollectableTarget)).Length;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
			m_Instance = null;
	}

	void Update()
	{
		if (!m_LevelStarted && RefManager.Instance.Player)
			StartLevel();

		if (!m_IsPaused && !m_GameHasEnded)
			m_TimePlay += Time.deltaTime;
	}

	/// <summary>
	/// The player's arrival, then the camera's zoom out, which switches gravity on. A held magnet
	/// is spent and switched on.
	/// </summary>
	private void StartLevel()
	{
		m_LevelStarted = true;
		InteractiveObjectPlayer lPlayer = RefManager.Instance.Player;
		lPlayer.StartLevel();
		CameraController.Instance.StartInitialZoomOut();

		if (ProgressionManager.Instance.UseMagnet())
		{
			lPlayer.ActivateMagnet();
		}
	}

	/// <summary>
	/// Completes and saves the level, submits its score, then shows the missions screen once the
	/// player's celebration is over.
	/// </summary>
	public void EndLevel()
	{
		m_GameHasEnded = true;
		ProgressionManager lProgression = ProgressionManager.Instance;
		lProgression.CurrentWorldPlayed();
		lProgression.EndLevel();
		lProgression.SaveLevel();

		int lWorld = lProgression.CurrentWorld;
		int lLevel = lProgression.CurrentLevel;
		if (lLevel <= m_LeaderboardLevels)
			LeaderboardManager.Instance.SubmitScore(lProgression.GetLevelData(lWorld, lLevel).m_TotalPoints, lWorld, lLevel);

		StartCoroutine(LoadMissionsScreen());
	}

	private IEnumerator LoadMissionsScreen()
	{
		while (RefManager.Instance.Player.m_CutsceneController.IsCelebrating)
			yield return null;
		ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MissionsScreen);
	}

	public void AddGelatine()
	{
		m_GelatinesAbsorbed++;
	}

	public void AddPiece()
	{
		m_PiecesAbsorbed++;
	}

	public bool PiecesLeft()
	{
		return m_PiecesAbsorbed < m_MaxPieces;
	}

	/// <summary>
	/// Seconds played, pauses excluded.
	/// </summary>
	public float GetTimePlay()
	{
		return m_TimePlay;
	}

	public void UnpausePhysics()
	{
		m_IsPaused = false;
	}
}
