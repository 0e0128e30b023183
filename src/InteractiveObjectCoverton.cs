/*
 * A physics-driven enemy that freezes the player on contact, can be held inside a laser and then
 * knocked away, and can be stunned by a fast crate that hits it with its leading face. Collision
 * callbacks sort the other object by its type id and pass it to the matching contact handler. The
 * laser hold begins when the laser calls EnteredLaser, is checked in LateUpdate and ends in
 * ExitLaser. Timers started with Invoke turn freezing back on, end stuns and clear the inactive
 * flag.
 */
using UnityEngine;

public class InteractiveObjectCoverton : InteractiveObjectBase
{
	[System.Serializable]
	public class Art
	{
		public Animation m_LaserStatic;
		public AnimationClip m_LaserStaticIn, m_LaserStaticOut;
		public GameObject m_LaserRepulse;
		public GameObject m_FrostField;
	}
	
	public float m_FreezeStrength = 5f;
	/// <summary>
	/// Cooldown in seconds after a freezing contact; AllowFreeze runs when it ends.
	/// </summary>
	public float m_TimeAfterFreezeBob = 3f;
	public float m_TimeStuckInLaser = 5f;
	public float m_TimeStunnedByCrate = 3f;
	/// <summary>
	/// Cleared by a freezing contact. Until AllowFreeze sets it again, contacts still count and
	/// animate but add no freeze.
	/// </summary>
	private bool m_CanFreeze = true;
	public CovertonAnimController m_AnimController;
	public Art m_Art;
	
	private bool m_StuckInLaser = false;
	private bool m_Stunned = false;
	/// <summary>
	/// The player's IsActive value from the previous OnCollisionStay, used to catch the player
	/// turning active while still touching.
	/// </summary>
	private bool m_PreviousPlayerState;
	private float m_StuckTime;
	private float m_BounceAfterLaser;
	private Vector3 m_LaserEnterPoint;
	private InteractiveObjectLaser m_LaserStuckIn;
 	private KeepBodyStraight m_BodyStraight;
	
	protected override void CustomStart()
	{
		base.CustomStart ();
		RefManager.Instance.RegisterCoverton(this);
		// Taken from the same game object. EnteredLaser and ExitLaser both toggle it, so they need
		// it to exist.
		m_BodyStraight = m_Transform.gameObject.GetComponent<KeepBodyStraight>();
	}
	
	void LateUpdate()
	{
		if(m_StuckInLaser)
		{
			// Each frame the body covers 5 * deltaTime of the remaining gap to the entry point,
			// which is about 8% per frame at 60 fps.
			m_Transform.position = Vector3.Lerp(m_Transform.position, m_LaserEnterPoint, 5f * Time.deltaTime);
			// Released after m_TimeStuckInLaser seconds or as soon as the laser goes inactive. For
			// example, entering at t=10 with the default of 5 releases on the first frame with
			// t>=15.
			if(Time.time - m_StuckTime >= m_TimeStuckInLaser || !m_LaserStuckIn.IsActive())
				ExitLaser();
		}
	}
	
	void OnCollisionEnter (Collision i_Collision)
	{
		InteractiveObjectBase component = i_Collision.gameObject.GetComponentInChildren<InteractiveObjectBase> ();
		if (component && component.IsActive ())
		{
			switch(component.m_TypeID)
			{
			    case InteractiveObjectBase.IOType.PlayerPart:
			      if(component.IsActive())
				  ContactWithPlayerPart (component as InteractiveObjectPlayerPart);
					break;
			
			case InteractiveObjectBase.IOType.Player:
				m_Art.m_FrostField.SetActive(true);
			    	ContactWithPlayer(component as InteractiveObjectPlayer);
			    	break;
				
			// A stun needs crate speed above 2. The enemy must also lie ahead of the crate centre
			// along its motion by more than the box extents projected on that direction. Moving
			// along +x with extents (1,1,0.5), the limit is 1: at 1.5 ahead it is stunned, at 0.5
			// it is not.
			case InteractiveObjectBase.IOType.GiantCrate:
				StunningObject stuningObj = i_Collision.gameObject.GetComponent <StunningObject>();
				if(stuningObj)
				{
					BoxCollider col = stuningObj.collider as BoxCollider;
					if(col != null)
					{
						if(stuningObj.rigidbody.velocity.magnitude > 2.0f)
						{
							Vector3 normBoxVelocity = i_Collision.rigidbody.velocity.normalized; 
							Vector3 direction = (this.m_Transform.position - i_Collision.transform.position);
							float distance = Vector3.Dot(direction, normBoxVelocity);
							if(distance > 0 && (distance > Vector3.Dot(col.bounds.extents, new Vector3(Mathf.Abs(normBoxVelocity.x), Mathf.Abs(normBoxVelocity.y), Mathf.Abs(normBoxVelocity.z)))))
								ContactWithStuningObject(stuningObj.rigidbody.velocity, stuningObj.m_StunTime);
						}
					}
				}
				break;
			}
		}
		// Runs for every collision, including objects with no interactive component or an inactive
		// one.
		CheckBounce(i_Collision.gameObject);
	}
	
	void OnCollisionStay (Collision i_Collision)
	{
		InteractiveObjectPlayer player = i_Collision.gameObject.GetComponentInChildren <InteractiveObjectPlayer>();
		if(player)
		{
			// Fires only when the player goes from inactive to active during continued contact.
			// The stored state starts false.
			if(!m_PreviousPlayerState && m_PreviousPlayerState != player.IsActive())
				ContactWithPlayer(player);
			m_PreviousPlayerState = player.IsActive();
		}
		CheckBounce(i_Collision.gameObject);
	}
	
	/// <summary>
	/// Called from the laser's CheckBounce. The body is made kinematic so the LateUpdate lerp alone
	/// moves it. The bounce force is kept for ExitLaser, and the entry point is the closest point
	/// on the laser collider's bounds.
	/// </summary>
	public void EnteredLaser(InteractiveObjectLaser i_Laser, float i_BounceForce)
	{
		m_StuckTime = Time.time;
		m_StuckInLaser = true;
		m_LaserStuckIn = i_Laser;
		m_BounceAfterLaser = i_BounceForce;
		m_LaserEnterPoint = m_LaserStuckIn.collider.ClosestPointOnBounds(m_Transform.position);
		m_AnimController.SetHurt();
		m_BodyStraight.m_KeepStraight = false;
		m_Rigidbody.isKinematic = true;
	}
	
	/// <summary>
	/// Turns physics and straightening back on, then bounces the enemy along its current up axis.
	/// ResetActive clears b_Inactive 0.3 s later.
	/// </summary>
	private void ExitLaser()
	{
		m_StuckInLaser = false;
		m_StuckTime = 0f;
		m_Rigidbody.isKinematic = false;
		m_BodyStraight.m_KeepStraight = true;
		m_BouncedObject.BounceAway(m_BounceAfterLaser, m_Transform.up);
		m_Art.m_LaserStatic.Play (m_Art.m_LaserStaticOut);
		m_Art.m_LaserRepulse.SetActive(true);
		m_LaserStuckIn.PlayLaserHit (m_LaserEnterPoint);
		Invoke("ResetActive", 0.3f);
	}
	
	private void ContactWithPlayer(InteractiveObjectPlayer i_Player)
	{
		// Counted on every player contact, including those made during the freeze cooldown.
		ProgressionManager.Instance.incCovertonCnt();
		if (m_CanFreeze)
		{
			// False means the player is not slowed, unlike contact with the freeze ray.
			i_Player.ShowFreezeEffect(this.collider.ClosestPointOnBounds(i_Player.m_Transform.position),false);
			FreezeManager.Instance.AddFreeze(ApplicationManager.Instance.CovertonValue);
			m_CanFreeze = false;
			Invoke("AllowFreeze", m_TimeAfterFreezeBob);
		}
		ObjectivesManager.Instance.m_BobTouchedCov = true;
		m_AnimController.TouchBob();
	}
	
	private void ContactWithStuningObject(Vector3 i_Direction, float i_Time)
	{
		m_AnimController.StunBySomething(i_Direction, i_Time);
		SetStunned();
	}
	
	private void ContactWithPlayerPart(InteractiveObjectPlayerPart i_PlayerPart)
	{
		m_AnimController.TouchBob();
	}
	
	/// <summary>
	/// Public so the giant crate can stun the enemy when it crushes it. Each call schedules its own
	/// StopStunned, so a call still pending from earlier ends the stun at its own time.
	/// </summary>
	public void SetStunned()
	{
		b_Inactive = true;
		m_Rigidbody.isKinematic = true;
		Invoke("StopStunned", m_TimeStunnedByCrate);
	}
	
	private void StopStunned()
	{
		b_Inactive = false;
		m_Rigidbody.isKinematic = false;
	}
	
	private void ResetActive()
	{
		b_Inactive = false;
	}
	
	public void DestroyCoverton()
	{
		GameObject.Destroy(m_Transform.gameObject);
	}
	
	/// <summary>
	/// Plays the laser-static in clip and hides the repulse effect. ExitLaser plays the out clip
	/// and shows the effect again.
	/// </summary>
	public override void Lasered ()
	{
		m_Art.m_LaserStatic.Play (m_Art.m_LaserStaticIn);
		m_Art.m_LaserRepulse.SetActive (false);
	}
	
	private void AllowFreeze()
	{
		m_CanFreeze = true;
	}
}
