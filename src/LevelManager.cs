using UnityEngine;

/// <summary>
/// The level's counters and state: jellies and pieces absorbed out of those placed in the level
/// (counted at Start), play time, pause and end.
/// </summary>
public class LevelManager : MonoBehaviour
{
	private static LevelManager m_Instance;
	public static LevelManager Instance { get { return m_Instance; } }

	public bool IsPaused { get; set; }
	public bool GameHasEnded { get; set; }
	public bool ScreenLocked { get; set; }

	public int GelatinesAbsorbed { get; private set; }
	public int MaxGelatines { get; private set; }
	public int PiecesAbsorbed { get; private set; }
	public int MaxPieces { get; private set; }

	private float m_TimePlay;

	void Awake()
	{
		m_Instance = this;
	}

	void Start()
	{
		MaxGelatines = FindObjectsOfType(typeof(CollectableGelatine)).Length;
		MaxPieces = FindObjectsOfType(typeof(CollectableTarget)).Length;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
			m_Instance = null;
	}

	void Update()
	{
		if (!IsPaused && !GameHasEnded)
			m_TimePlay += Time.deltaTime;
	}

	public void AddGelatine()
	{
		GelatinesAbsorbed++;
	}

	public void AddPiece()
	{
		PiecesAbsorbed++;
	}

	public bool PiecesLeft()
	{
		return PiecesAbsorbed < MaxPieces;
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
		IsPaused = false;
	}
}
