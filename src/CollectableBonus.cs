/*
 * Base behaviour for pickups: OnTriggerStay with any collider reports the pickup and destroys the
 * object, and subclasses override CustomStart and OnTriggerStay to filter who collects. When the
 * player's enabled magnet trigger enters this object, MoveTowardsTarget makes Update pull it
 * toward the player at a rising speed until it reaches the player or is collected.
 */
using UnityEngine;

public class CollectableBonus : MonoBehaviour
{
	//------------------------------
	// Attributes
	//------------------------------

	protected bool				m_Collected = false;
	protected FabricManagerExt	m_AudioManager;

	//------------------------------
	// Cached components
	//------------------------------

	protected Transform m_Transform;

	//------------------------------
	// Movement towards target
	//------------------------------

	private float		m_InitialSpeed	= 1;
	/// <summary>
	/// Added to the speed once per frame rather than per second, so starting from 1 the speed
	/// reaches 31 units per second after 60 frames.
	/// </summary>
	private float		m_Acceleration	= .5f;
	private float		m_Speed;
	protected Transform	m_TargetTransform;

	//------------------------------
	// Unity methods
	//------------------------------

	void Awake()
	{
		m_Transform = transform;
	}

	void Start()
	{	
		CustomStart();

		m_AudioManager = FabricManagerExt.Instance;
	}

	protected virtual void CustomStart()
	{
	}

	void Update()
	{
		if (m_TargetTransform != null)
		{
			Vector3 prevVec = m_TargetTransform.position - m_Transform.position;

			m_Transform.Translate(Vector3.Normalize(prevVec) * m_Speed * Time.deltaTime);
			m_Speed += m_Acceleration;

			Vector3 newVec = m_TargetTransform.position - m_Transform.position;

			// A negative dot product means the step passed the target, so the position snaps onto
			// it.
			if (Vector3.Dot(prevVec, newVec) < 0)
			{
				m_Transform.position = m_TargetTransform.position;
			}

			// Collected objects stop following the target.
			if (m_Collected)
			{
				m_TargetTransform = null;
			}
		}
	}

	/// <summary>
	/// Entering the trigger of the player's switched-on magnet pulls this object to the player.
	/// </summary>
	void OnTriggerEnter(Collider i_Collider)
	{
		InteractiveObjectPlayer lPlayer = RefManager.Instance.Player;
		if (lPlayer && lPlayer.MagnetEnabled && i_Collider.gameObject == lPlayer.m_Magnet)
		{
			MoveTowardsTarget(lPlayer.m_Transform);
		}
	}

	protected virtual void OnTriggerStay(Collider i_Collider)
	{
		Pickup(i_Collider);	
	}

	////////////////////////////////////////////
	// PUBLIC METHODS
	////////////////////////////////////////////

	public void MoveTowardsTarget(Transform i_TargetTransform)
	{
		m_TargetTransform = i_TargetTransform;
		// Each call restarts from the initial speed.
		m_Speed = m_InitialSpeed;
	}

	public virtual bool Pickup(Collider i_Collider)
	{
		// A null or destroyed collider skips the message, but the object is still destroyed.
		if (i_Collider)
		{
			// DontRequireReceiver lets colliders without a GrabACollectable method trigger a
			// pickup without an error.
			i_Collider.SendMessage("GrabACollectable", GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
		}

		Destroy(gameObject);
		
		return true;
	}

	////////////////////////////////////////////
	// PROPERTIES
	////////////////////////////////////////////

	public Transform mTransform
	{
		get { return m_Transform; }
	}

	public bool Collected
	{
		get { return m_Collected; }
	}
}
