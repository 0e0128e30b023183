/*
 * A beam stretched each frame to the first surface hit along its up axis. Its trigger splits an
 * active player into a thrown part plus a bounce, marks small crates as lasered and passes
 * bouncing enemies to their own EnteredLaser. Bounce forces come from the base m_BounceInfo,
 * matched by object type. PlayLaserHit is public and is also called by the enemy when it leaves
 * the beam.
 */
using UnityEngine;

public class InteractiveObjectLaser : InteractiveObjectBase
{
	public Transform m_Laser;
	public GameObject m_LaserCollideFX;
	public GameObject m_LaserHitFX;
	private RaycastHit m_HitInfo;
	private Ray m_Raycast;
	private LayerMask m_LayerToCast = 19005440;
	private Vector3 m_PreviousRayhit = Vector3.zero, m_Scale = Vector3.one;
	
	private GameObject m_Parts;

	protected override void CustomStart ()
	{
		// The ray is built once from the start position and up axis, so later moves or rotations
		// of the laser do not change it.
		m_Raycast = new Ray();
		m_Raycast.origin = m_Laser.position;
		m_Raycast.direction = m_Laser.up;
	}
	
	void Update()
	{
		// Rescales only when the hit point changes, up to 100 units away. A hit 7 units away sets
		// the y scale to 7.
		if(!b_Inactive && Physics.Raycast(m_Raycast, out m_HitInfo, 100f, m_LayerToCast) && m_HitInfo.point != m_PreviousRayhit)
		{
			m_Scale.y = Vector3.Distance(m_HitInfo.point, m_Laser.position);
			m_Laser.localScale = m_Scale;
			m_PreviousRayhit = m_HitInfo.point;
			if(m_LaserCollideFX)
			{
				m_LaserCollideFX.transform.position = m_HitInfo.point;
				m_LaserCollideFX.animation.Play("fxLaserCollide_IN");
			}
		}
	}
	
	protected override void OnTriggerEnter(Collider i_Collider)
	{
		base.OnTriggerEnter (i_Collider);
		InteractiveObjectBase objBase = i_Collider.GetComponent<InteractiveObjectBase>();
		if(objBase)
		{
			PlayLaserHit(this.collider.ClosestPointOnBounds(objBase.m_Transform.position));
			if(objBase.m_TypeID == InteractiveObjectBase.IOType.Player && objBase.IsActive())
			{
				SplitPlayer(objBase);
				// After a split the laser disables itself and its game object, so it stops
				// stretching and triggering.
				b_Inactive = true;
				this.gameObject.SetActive(false);
				if(m_LaserCollideFX)
				{
					m_LaserCollideFX.transform.position = this.transform.position;
					m_LaserCollideFX.animation.Play("fxLaserCollide_OUT");
				}
				TutorialManager.Instance.TriggerReached(TutorialManager.TutorialElement.Trigger.TouchLaser,1.5f);
			}
			else if(objBase.m_TypeID == InteractiveObjectBase.IOType.SmallCrate)
			{
				objBase.Lasered();
			}
		}
		// Still runs after this call has deactivated the laser.
		CheckBounce(i_Collider.gameObject);
	}
	
	protected override void CheckBounce(GameObject i_Object)
	{
		BouncedObject bouncedObject = i_Object.GetComponent<BouncedObject>();
		if(bouncedObject && bouncedObject.IsActive())
		{
			// Every matching entry acts, so two entries for one type act twice.
			for (int i = 0; i < m_BounceInfo.Length ; i++)
			{
				if(m_BounceInfo[i].m_ObjectType == bouncedObject.ObjType)
				{
					if(bouncedObject.ObjType == InteractiveObjectBase.IOType.Coverton)
						bouncedObject.GetComponentInChildren<InteractiveObjectCoverton>().EnteredLaser(this, m_BounceInfo[i].m_BounceForceOther);
					else if(bouncedObject.ObjType == InteractiveObjectBase.IOType.Turkey)
						bouncedObject.GetComponentInChildren<InteractiveObjectTurkey>().EnteredLaser(this, m_BounceInfo[i].m_BounceForceOther);
					else
						bouncedObject.BounceAway(m_BounceInfo[i].m_BounceForceOther);
				}
			}
		}
	}
	
	public void PlayLaserHit(Vector3 i_Position)
	{
		if(m_LaserHitFX)
		{
			// Switching the effect off and back on restarts it at the new position.
			m_LaserHitFX.SetActive(false);
			m_LaserHitFX.transform.position = i_Position;
			m_LaserHitFX.SetActive(true);
		}
	}

	private void SplitPlayer(InteractiveObjectBase i_Player)
	{
		Vector3 pos = this.collider.ClosestPointOnBounds(i_Player.m_Transform.position);
		// The average of the unit vector from the player to the contact point and the player's
		// unit velocity. If both are (1,0,0) the result is (1,0,0). If they are perpendicular its
		// length is about 0.71.
		Vector3 direction = ((pos - i_Player.m_Transform.position).normalized + i_Player.m_Rigidbody.velocity.normalized)/2;
		pos.z = 0.5f;
		float playerPartForce = 0f;
		float playerForce = 0f;
		// The last matching entry wins. A type with no entry leaves its force at 0.
		for (int i = 0; i < m_BounceInfo.Length ; i++)
		{
			if(m_BounceInfo[i].m_ObjectType == InteractiveObjectBase.IOType.PlayerPart)
			   playerPartForce = m_BounceInfo[i].m_BounceForceOther;
			else if(m_BounceInfo[i].m_ObjectType == InteractiveObjectBase.IOType.Player)
			   playerForce = m_BounceInfo[i].m_BounceForceOther;
		}
		m_Parts = GameObject.Instantiate(RefManager.Instance.m_PlayerPartPrefab, pos, Quaternion.identity) as GameObject;
		m_Parts.rigidbody.velocity = direction * playerPartForce;
		i_Player.m_Transform.GetComponent<BouncedObject>().BounceAway(playerForce);
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob1_split);
	}
}
