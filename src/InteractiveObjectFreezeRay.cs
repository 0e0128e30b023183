/*
 * A beam that freezes an active player touching its trigger, then shuts for a cooldown and
 * reopens. The base b_Inactive flag, read through IsActive, holds the open or closed state:
 * CloseRay sets it and OpenRay clears it. Update reopens the beam m_TimeBeforeReFreeze seconds
 * after the last freeze. The subclass reuses FreezePlayer, OpenRay and CloseRay.
 */
using UnityEngine;

public class InteractiveObjectFreezeRay : InteractiveObjectBase
{
	[System.Serializable]
	public class Art
	{
		public Animation m_AnimFreezeRay;
		public AnimationClip m_AnimFreezeRayOpen;
		public AnimationClip m_AnimFreezeRayClose;
		public GameObject m_AnimFreezeInstability;
		public Transform m_BeamTarget;
		public Animation m_FreezeRayCollide;
		public AnimationClip m_FreezeRayCollideIn, m_FreezeRayCollideOut;
	}
	
	public float m_FreezeStrength = 5f;
	public float m_TimeBeforeReFreeze = 3f;
	private float m_TimeOnEnter; 
	public Art m_Art;
	
	protected override void CustomStart ()
	{
		// The collide effect is placed at the beam target once, at start.
		m_Art.m_FreezeRayCollide.transform.position = m_Art.m_BeamTarget.position;
	}
	
	void Update()
	{
		// A freeze at t=7 with the default 3 reopens on the first frame with t>=10. OpenRay clears
		// the inactive flag, so it runs only once per cooldown.
		if((!IsActive() && Time.time - m_TimeOnEnter >= m_TimeBeforeReFreeze))
			OpenRay();
	}
	
	protected override void OnTriggerStay(Collider i_Collider)
	{
		if(IsActive())
		{
			InteractiveObjectPlayer player = i_Collider.GetComponent<InteractiveObjectPlayer>();
			if(player && player.IsActive())
			{
				m_TimeOnEnter = Time.time;
				FreezePlayer(player);
				CloseRay();
			}
		}
	}
	
	protected void FreezePlayer(InteractiveObjectPlayer i_Player)
	{
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob1_freez_ray);
		ObjectivesManager.Instance.m_BobTouchedFreeze = true; 
		ProgressionManager.Instance.incFrozenCnt();
		// True asks the player to apply its slowdown curve.
		i_Player.ShowFreezeEffect(this.collider.ClosestPointOnBounds(i_Player.m_Transform.position), true);
		FreezeManager.Instance.AddFreeze(ApplicationManager.Instance.FreezeValue);
	}
	
	protected void OpenRay()
	{
		b_Inactive = false;
		m_Art.m_AnimFreezeRay.Play(m_Art.m_AnimFreezeRayOpen);
		m_Art.m_FreezeRayCollide.Play(m_Art.m_FreezeRayCollideIn);
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_ob_laser_on);
	}
	
	protected void CloseRay()
	{
		b_Inactive = true;
		m_Art.m_AnimFreezeRay.Play(m_Art.m_AnimFreezeRayClose);
		m_Art.m_FreezeRayCollide.Play(m_Art.m_FreezeRayCollideOut);
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_ob_laser_off);
	}
}
