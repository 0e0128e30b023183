using UnityEngine;

/// <summary>
/// An object that can travel through wormholes: it is hidden on entering and reappears, moving as
/// before, at the exit point.
/// </summary>
public class WormholeEnter : MonoBehaviour
{
	private Vector3 m_ExitPosition;
	private Vector3 m_Velocity;

	public void EnterWormhole(Vector3 i_ExitPosition)
	{
		m_ExitPosition = i_ExitPosition;
		if (rigidbody)
			m_Velocity = rigidbody.velocity;
		gameObject.SetActive(false);
	}

	public void ExitWormhole()
	{
		transform.position = m_ExitPosition;
		gameObject.SetActive(true);
		if (rigidbody)
			rigidbody.velocity = m_Velocity;
	}
}
