using UnityEngine;

/// <summary>
/// Lets lasers, creatures and turkeys bounce this body. ObjType must agree with the m_TypeID of the
/// InteractiveObjectBase on the same GameObject.
/// </summary>
public class BouncedObject : MonoBehaviour
{
	public InteractiveObjectBase.IOType m_ObjType;

	private Vector3 m_LastVelocity;

	public InteractiveObjectBase.IOType ObjType
	{
		get { return m_ObjType; }
	}

	/// <summary>
	/// False while the owner's InteractiveObjectBase is inactive (held in a laser, stunned ...).
	/// </summary>
	public bool IsActive()
	{
		InteractiveObjectBase l_Owner = GetComponent<InteractiveObjectBase>();
		return enabled && (l_Owner == null || l_Owner.IsActive());
	}

	void FixedUpdate()
	{
		// Heading before this step's contacts, so bouncing twice in one step gives the same result.
		m_LastVelocity = rigidbody.velocity;
	}

	/// <summary>
	/// Sends the body back the way it came, or against gravity when it was not moving.
	/// </summary>
	public void BounceAway(float i_Force)
	{
		Vector3 l_Direction = -m_LastVelocity;
		if (l_Direction.sqrMagnitude < 0.0001f)
			l_Direction = -Physics.gravity;
		BounceAway(i_Force, l_Direction);
	}

	public void BounceAway(float i_Force, Vector3 i_Direction)
	{
		rigidbody.velocity = i_Direction.normalized * i_Force;
	}
}
