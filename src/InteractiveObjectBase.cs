using UnityEngine;

/// <summary>
/// Base of every interactive object of a level. Start caches the transform, rigidbody and
/// BouncedObject, then calls CustomStart once. It has no Update, LateUpdate or FixedUpdate of its
/// own, because the subclasses declare theirs without calling base.
/// </summary>
public class InteractiveObjectBase : MonoBehaviour
{
	public enum IOType
	{
		Player,
		PlayerPart,
		PlayerComparator,
		Coverton,
		Turkey,
		GiantCrate,
		SmallCrate,
		Ejector
	}

	/// <summary>
	/// Force given to another object of m_ObjectType when this object bounces it.
	/// </summary>
	[System.Serializable]
	public class BounceInfo
	{
		public IOType m_ObjectType;
		public float m_BounceForceOther;
	}

	public IOType m_TypeID;
	public BounceInfo[] m_BounceInfo = new BounceInfo[0];

	[HideInInspector]
	public Transform m_Transform;
	[HideInInspector]
	public Rigidbody m_Rigidbody;

	protected bool b_Inactive = false;
	protected BouncedObject m_BouncedObject;

	void Start()
	{
		m_Transform = transform;
		m_Rigidbody = rigidbody;
		m_BouncedObject = GetComponent<BouncedObject>();
		CustomStart();
	}

	protected virtual void CustomStart()
	{
	}

	public bool IsActive()
	{
		return !b_Inactive;
	}

	/// <summary>
	/// Hit by a laser: the object is destroyed (a small crate breaks).
	/// </summary>
	public virtual void Lasered()
	{
		Destroy(gameObject);
	}

	protected virtual void OnTriggerEnter(Collider i_Collider)
	{
	}

	protected virtual void OnTriggerStay(Collider i_Collider)
	{
	}

	/// <summary>
	/// Gives the other object's BouncedObject the force of each matching m_BounceInfo entry,
	/// pushing it away from this object.
	/// </summary>
	protected virtual void CheckBounce(GameObject i_Object)
	{
		BouncedObject l_Bounced = i_Object.GetComponent<BouncedObject>();
		if (l_Bounced && l_Bounced.IsActive())
		{
			for (int i = 0; i < m_BounceInfo.Length; i++)
			{
				if (m_BounceInfo[i].m_ObjectType == l_Bounced.ObjType)
					l_Bounced.BounceAway(m_BounceInfo[i].m_BounceForceOther, i_Object.transform.position - transform.position);
			}
		}
	}
}
