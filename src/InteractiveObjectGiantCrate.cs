/*
 * A heavy crate that slides along one axis. It plays an impact sound on sudden slowdown, drives a
 * looping slide sound by speed, and stuns enemies or plays a crush sound when it reverses into
 * something. Start reads the axis from the rigidbody constraints and raises the inertia. Update
 * compares speed along that axis with the previous frame. OnCollisionStay uses the previous
 * velocity that Update stores.
 */
using UnityEngine;

public class InteractiveObjectGiantCrate : InteractiveObjectBase
{
	private bool m_MovesOnX;
	private Vector3 m_PrevVelocity;
	private float m_PreviousDot;
	private bool m_PlaySlide = true;
	private float m_DotForCrush = -0.8f;
	private bool m_RepeatImpact = true;
	
	protected override void CustomStart()
	{
		base.CustomStart();
		
		// Adds 100 times the z inertia, giving 101 times the original, so the crate strongly
		// resists turning about z.
		m_Rigidbody.inertiaTensor += new Vector3(0f, 0f, m_Rigidbody.inertiaTensor.z * 100);
		// Only these exact constraint sets choose an axis. With any other set, m_MovesOnX stays
		// false and Update measures along up.
		if(m_Rigidbody.constraints == (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation))
		{
			m_Rigidbody.inertiaTensor += new Vector3(m_Rigidbody.inertiaTensor.x * 100, 0f, 0f);
			m_MovesOnX = false;
		}
		else if(m_Rigidbody.constraints == (RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation))
		{
			m_Rigidbody.inertiaTensor += new Vector3(0f, m_Rigidbody.inertiaTensor.y * 100, 0f);
			m_MovesOnX = true;
		}
	}
	
	void Update()
	{
		// Speed along the movement axis, taken from the velocity Update stored in the previous
		// frame.
		float currentDot = Mathf.Abs(Vector3.Dot(m_MovesOnX ? m_Transform.right : m_Transform.up, m_PrevVelocity));
		// An impact plays when that speed drops below 75% of the previous value but stays above
		// 0.1. For example, going from 8 to 5 passes because 5 < 6, and plays at volume 8. A 0.5 s
		// lockout follows.
		if(m_RepeatImpact && currentDot < m_PreviousDot * 0.75f && currentDot > 0.1f)
		{
			FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_ob_Giant_crate_impact);
			FabricManagerExt.Instance.ChangeVolume(FabricManagerExt.SoundEvent.bob_ob_Giant_crate_impact, m_PreviousDot);
			m_RepeatImpact = false;
			Invoke("RepeatImpact", 0.5f);
		}
		if(LevelManager.Instance.IsPaused)
			Fabric.EventManager.Instance.SetParameter(FabricManagerExt.SoundEvent.bob_ob_crate_slide.ToString(), "Speed", 0f, this.gameObject);
		else
			Fabric.EventManager.Instance.SetParameter(FabricManagerExt.SoundEvent.bob_ob_crate_slide.ToString(), "Speed", m_Rigidbody.velocity.sqrMagnitude/ (20f*20f), this.gameObject);
		m_PrevVelocity = m_Rigidbody.velocity;
		m_PreviousDot = currentDot;
	}
	
	private void RepeatImpact()
	{
		m_RepeatImpact = true;
	}
	
	void LateUpdate()
	{
		if(m_PlaySlide && !LevelManager.Instance.IsPaused)
		{
			// The slide event is posted once, on the first unpaused LateUpdate. After that only
			// its Speed parameter changes.
			Fabric.EventManager.Instance.PostEvent(FabricManagerExt.SoundEvent.bob_ob_crate_slide.ToString(), Fabric.EventAction.PlaySound,this.gameObject);
			m_PlaySlide = false;
		}
	}
	
	private void OnCollisionStay (Collision i_Collision)
	{
		InteractiveObjectBase component = i_Collision.gameObject.GetComponentInChildren<InteractiveObjectBase>();
		// A crush needs a near reversal, where the current velocity dotted with the previous one
		// is below -0.8, and the other object must lie against the current velocity. For example,
		// previous (3,0,0) and current (-1,0,0) give -3, which passes.
		if (component && Vector3.Dot(m_Rigidbody.velocity, m_PrevVelocity) < m_DotForCrush && Vector3.Dot(m_Rigidbody.velocity, component.m_Transform.position - m_Transform.position) < 0f)
		{
			if(component.m_TypeID == InteractiveObjectBase.IOType.Player || component.m_TypeID == InteractiveObjectBase.IOType.PlayerPart)
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob1_crushed);
			else if(component.m_TypeID == InteractiveObjectBase.IOType.Coverton)
			{
				InteractiveObjectCoverton coverton = (InteractiveObjectCoverton)component;
				if(coverton != null)
				{
					coverton.SetStunned();
				}
			}
		}
	}
}
