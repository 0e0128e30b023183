using UnityEngine;

/// <summary>
/// An object an ejector holds for m_TimeTillEjection, throws out at its fix point, and after
/// m_TimeTillRespawn puts back where it started.
/// </summary>
public class EjectableObject : MonoBehaviour
{
	public float m_TimeTillEjection = 1f;
	public float m_EjectionForce = 10f;
	public float m_TimeTillRespawn = 3f;
	[HideInInspector]
	public bool m_ReadyToRespawn;

	private Vector3 m_SpawnPosition;
	private Quaternion m_SpawnRotation;

	void Start()
	{
		m_SpawnPosition = transform.position;
		m_SpawnRotation = transform.rotation;
	}

	/// <summary>
	/// Thrown out from the fix point along its up axis.
	/// </summary>
	public void Ejected(Transform i_FixPoint)
	{
		transform.position = i_FixPoint.position;
		rigidbody.velocity = i_FixPoint.up * m_EjectionForce;
		Invoke("AllowRespawn", m_TimeTillRespawn);
	}

	private void AllowRespawn()
	{
		m_ReadyToRespawn = true;
	}

	public void FinishRespawn()
	{
		m_ReadyToRespawn = false;
		transform.position = m_SpawnPosition;
		transform.rotation = m_SpawnRotation;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
}
