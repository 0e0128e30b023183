using UnityEngine;

/// <summary>
/// A plate that opens the doors of its colour when a player part settles on it; the part stays
/// stuck in its middle.
/// </summary>
public class PressurePlate : MonoBehaviour
{
	public DoorManager.DoorType m_TypeToOpen;
	[HideInInspector]
	public bool m_Occupied;

	private bool m_Activated;

	void OnTriggerStay(Collider i_Collider)
	{
		if (m_Occupied || m_Activated)
			return;
		InteractiveObjectPlayerPart l_Part = i_Collider.GetComponent<InteractiveObjectPlayerPart>();
		if (l_Part && l_Part.IsActive())
			OpenDoors(l_Part);
	}

	/// <summary>
	/// Opens the doors of m_TypeToOpen; i_Part, when given, is stuck on the plate.
	/// </summary>
	public void OpenDoors(InteractiveObjectPlayerPart i_Part)
	{
		if (i_Part)
		{
			m_Occupied = true;
			i_Part.SetStuckToPressurePlate(this, transform.position, true);
		}
		ActivatePlate();
		DoorManager.Instance.OpenDoors(m_TypeToOpen, false, transform.position);
	}

	/// <summary>
	/// Pressed down for good: no part is taken any more.
	/// </summary>
	public void ActivatePlate()
	{
		m_Activated = true;
	}
}
