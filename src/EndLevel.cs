using UnityEngine;

/// <summary>
/// The level's exit: its door is switched on once every piece is collected; m_EndLevelFix gives the
/// camera's final rotation.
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
}
