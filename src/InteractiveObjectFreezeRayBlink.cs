/*
 * A freeze ray that also switches on and off on a fixed cycle: open for m_BlinkTimeOn seconds,
 * then closed for m_BlinkTimeOff. A freeze closes it early but leaves the cycle timer running.
 */
using UnityEngine;

public class InteractiveObjectFreezeRayBlink : InteractiveObjectFreezeRay
{
	//Timer
	public float m_BlinkTimeOff = 2f, m_BlinkTimeOn = 2f;
	private bool m_State = true, m_PreviousState;
	private float m_Timer = 0f;
	
	public void Update()
	{
		m_Timer += Time.deltaTime;
		if(m_State && m_Timer >= m_BlinkTimeOn)
		{
			m_State = !m_State;
			m_Timer = 0f;
			// Skipped if a freeze already closed the ray.
			if(!b_Inactive)
				CloseRay();
		}
		if(!m_State && m_Timer >= m_BlinkTimeOff)
		{
			m_State = !m_State;
			m_Timer = 0f;
			OpenRay();
		}
	}
	
	protected override void OnTriggerStay(Collider i_Collider)
	{
		if(IsActive())
		{
			InteractiveObjectPlayer player = i_Collider.GetComponent<InteractiveObjectPlayer>();
			if(player && player.IsActive())
			{
				// No entry time is stored, so the ray stays closed until the next on phase.
				FreezePlayer(player);
				CloseRay();
			}
		}
	}
}
