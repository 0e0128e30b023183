using UnityEngine;

/// <summary>
/// The level's exit: its door is switched on once every piece is collected; m_EndLevelFix gives the
/// player's final position and the camera's final rotation.
/// </summary>
public class EndLevel : MonoBehaviour
{
	private static EndLevel m_Instance;
	public static EndLevel Instance { get { return m_Instance; } }

	public Transform m_EndLevelFix;
	public GameObject m_Door;

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
			m_Instance = null;
	}

	public void EnableDoor()
	{
		m_Door.SetActive(true);
	}

	/// <summary>
	/// The player reaching the exit while its door is on is held at the exit, celebrates, and the
	/// level ends once.
	/// </summary>
	void OnTriggerStay(Collider i_Collider)
	{
		InteractiveObjectPlayer lPlayer = i_Collider.GetComponent<InteractiveObjectPlayer>();
		if (lPlayer && m_Door.activeSelf && !LevelManager.Instance.GameHasEnded)
		{
			lPlayer.FixToPosition(m_EndLevelFix.position, true);
			lPlayer.EndLevel();
			LevelManager.Instance.EndLevel();
		}
	}
}
