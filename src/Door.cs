using UnityEngine;

/// <summary>
/// A coloured door: closed it blocks the way with its collider; a key of its colour unlocks it.
/// </summary>
public class Door : MonoBehaviour
{
	public DoorManager.DoorType m_Type;
	public bool m_Opened;

	public void Open()
	{
		m_Opened = true;
		if (collider)
			collider.enabled = false;
	}

	public void Close()
	{
		m_Opened = false;
		if (collider)
			collider.enabled = true;
	}

	/// <summary>
	/// Opened by the key collected at i_KeyPosition.
	/// </summary>
	public void Unlock(Vector3 i_KeyPosition)
	{
		Open();
	}
}
