/*
 * Takes ejectable objects that stay in its trigger, ejects each one after its own delay, then lets
 * them finish respawning one at a time. OnTriggerStay registers an object with its entry time, and
 * OnTriggerExit drops it if it leaves before ejection. Update moves timed-out objects to
 * m_ObjsToDestroy and finishes their respawn once they are ready. A static flag shared by all
 * ejectors spaces respawns 0.5 s apart. The open animation plays forward when the first object
 * arrives and backward 0.5 s after both lists empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InteractiveObjectEjector : InteractiveObjectBase 
{
	[System.Serializable]
	public class Art
	{
		public Animation m_Animation;
		public AnimationClip m_Open;
	}
	
	/// <summary>
	/// Objects already ejected that are waiting to respawn. Entries that have become null are
	/// removed in Update.
	/// </summary>
	List<EjectableObject> m_ObjsToDestroy = new List<EjectableObject>();
	/// <summary>
	/// m_ObjsInEjector and m_EnterTime are parallel lists and must be added to and removed
	/// from at the same index.
	/// </summary>
	List<EjectableObject> m_ObjsInEjector = new List<EjectableObject>();
	List<float> m_EnterTime = new List<float>();
	/// <summary>
	/// Static, so across every ejector only one respawn can finish per 0.5 s.
	/// </summary>
	static bool m_WaitForRespawn = false;
	bool m_StopAnim;
	float m_StopAnimTime;
	public Transform m_FixPoint;
	public Art m_Art;
	
	protected override void CustomStart()
	{
		base.CustomStart();
		PlayAnimSuck(false);
	}
	
	void Update()
	{
		for (int i = 0; i < m_ObjsInEjector.Count ; ++i)
		{
			// For example, an object that entered at t=4 with m_TimeTillEjection 2 is ejected on
			// the first frame after t=6.
			if(Time.time - m_EnterTime[i] > m_ObjsInEjector[i].m_TimeTillEjection)
			{
				m_ObjsInEjector[i].Ejected(m_FixPoint);
				m_ObjsToDestroy.Add(m_ObjsInEjector[i]);
				m_ObjsInEjector.RemoveAt(i);
				// The decrement keeps the index on the element that shifted into slot i.
				m_EnterTime.RemoveAt(i--);
			}
		}
		for (int i = 0; i < m_ObjsToDestroy.Count ; ++i)
		{
			if(m_ObjsToDestroy[i] == null)
				m_ObjsToDestroy.RemoveAt(i--);
			else if(m_ObjsToDestroy[i].m_ReadyToRespawn && !m_WaitForRespawn)
			{
				m_ObjsToDestroy[i].FinishRespawn();
				m_ObjsToDestroy.RemoveAt(i--);
				m_WaitForRespawn = true;
				Invoke("WaitForRespawn", 0.5f);
			}
			StopAnimIfEmpty();
		}
		// The close is delayed 0.5 s. A new arrival in OnTriggerStay clears m_StopAnim and cancels
		// it.
		if(m_StopAnim)
		{
			m_StopAnimTime += Time.deltaTime;
			if(m_StopAnimTime >= 0.5f)
			{
				m_StopAnim = false;
				PlayAnimSuck(false);
			}
		}
	}
	
	private void StopAnimIfEmpty()
	{
		if(m_ObjsInEjector.Count + m_ObjsToDestroy.Count == 0)
		{
			m_StopAnim = true;
			m_StopAnimTime = 0f;
		}
	}
	
	protected override void OnTriggerStay(Collider i_Collider)
	{
		base.OnTriggerStay(i_Collider);
		EjectableObject ejectableObj = i_Collider.GetComponent<EjectableObject>();
		if(ejectableObj)
		{
			// OnTriggerStay fires on every physics step. This check stops double registration and
			// stops an ejected object that is still in the trigger from being taken again.
			if(m_ObjsInEjector.Contains(ejectableObj) || m_ObjsToDestroy.Contains(ejectableObj))
				return;
			if(m_ObjsInEjector.Count == 0 && m_ObjsToDestroy.Count == 0)
			{
				m_StopAnim = false;
				PlayAnimSuck(true);
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_ob_ejection);
			}
			m_ObjsInEjector.Add(ejectableObj);
			m_EnterTime.Add(Time.time);
		}
	}
	
	void OnTriggerExit(Collider i_Collider)
	{
		EjectableObject ejectableObj = i_Collider.GetComponent<EjectableObject>();
		if(ejectableObj)
		{
			int index = m_ObjsInEjector.IndexOf(ejectableObj);
			if(index != -1)
			{
				m_ObjsInEjector.RemoveAt(index);
				m_EnterTime.RemoveAt(index);
				StopAnimIfEmpty();
			}
		}
	}
	
	private void WaitForRespawn()
	{
		m_WaitForRespawn = false;
	}
	
	/// <summary>
	/// Playing forward from time 0 opens the ejector. Playing at speed -1 from time 1 runs the clip
	/// backward to close it.
	/// </summary>
	private void PlayAnimSuck(bool i_Open)
	{
		m_Art.m_Animation.Play (m_Art.m_Open);
		m_Art.m_Animation[m_Art.m_Open.name].speed = i_Open ? 1f : -1f;
		m_Art.m_Animation[m_Art.m_Open.name].time = i_Open ? 0f : 1f;
	}
}
