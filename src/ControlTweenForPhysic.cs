/*
 * Drives the held tweens from FixedUpdate, so they advance on physics steps. RegisterVariables
 * turns the loop on when a tween arrives in an empty list. Each step starts entries whose delay
 * has passed, advances running ones, then applies look-at updates, and removes finished or
 * terminated entries after each pass. Registrations made while a pass is walking the list go
 * through a one-frame coroutine instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControlTweenForPhysic : ControlTweenAbstract
{
	/// <summary>
	/// True while a loop body in DoFirstTime or DoUpdateTweens is handling an entry. A continue
	/// skips the reset at the end of that body, leaving it true until the next entry or the end of
	/// the loop.
	/// </summary>
	bool InProgress = false;
	/// <summary>
	/// Gates FixedUpdate. It is set when a tween is registered into an empty list and cleared by
	/// DoUpdateTweens once the list is empty.
	/// </summary>
	bool IsDoingTween = false;

	void FixedUpdate ()
	{
		if (IsDoingTween) 
		{
			DoFirstTime();
			DoUpdateTweens();
			LookFunction ();
		}
	}

	//Perform delay or start the tween for the first time
	void DoFirstTime ()
	{
		// Removal waits until after the loop, because removing from a List while foreach walks it
		// throws InvalidOperationException.
		List<SavedVariables> terminateList = new List<SavedVariables>();

		// Calling CreateTween with updated values
		foreach (SavedVariables i_savedVar in m_savedVariablesList)
		{
			if (i_savedVar.terminate)
			{
				terminateList.Add(i_savedVar);
				continue;
			}
			
			InProgress = true;
			if (i_savedVar.firstTime && !i_savedVar.isPaused) // did not go in Pausemodus
			{
				// The first visit of a delayed entry only records the start time; later steps
				// compare the elapsed real time with delay. Example: delay 1.5 recorded at 20
				// keeps waiting until realtime passes 21.5.
				if (i_savedVar.delay > 0 && i_savedVar.delayStarted == 0.0f)
				{
					i_savedVar.delayStarted = Time.realtimeSinceStartup;
					continue;
				}
				else if ( i_savedVar.delay > 0 && i_savedVar.delay > (Time.realtimeSinceStartup - i_savedVar.delayStarted) )
				{ //Waiting the delay, not yet ended, go in the loop again

					continue;
				}
				else
				{
					SavedVariables i_savedVarCopy = i_savedVar;
					// If TweenStart returns true the entry is queued for removal. If it returns
					// false, firstTime is cleared so this branch is skipped from then on.
					if (ValnorexTween.TweenStart(m_savedVariablesList, ref i_savedVarCopy, terminateList))
					{
						terminateList.Add(i_savedVar);
						continue;
					}
					else
					{
						i_savedVar.firstTime = false;
					}
				}
			}
			InProgress = false;
		}
		InProgress = false;
		foreach (SavedVariables i_terminated in terminateList)
		{
			// Remove from Update process
			m_savedVariablesList.Remove(i_terminated);
		}
	}
	
	//Perform tween process
	void DoUpdateTweens ()
	{
		List<SavedVariables> terminateList = new List<SavedVariables>();
		foreach (SavedVariables i_savedVar in m_savedVariablesList)
		{
			if (i_savedVar.terminate)
			{
				terminateList.Add(i_savedVar);
				continue;
			}
			
			InProgress = true;
			SavedVariables a_savedVar = i_savedVar;
			
			// Time is OK (not running if paused)
			if (i_savedVar.isRunning && !i_savedVar.isPaused) // did not go in Pausemodus
			{

				// Forward tweens update until percentage reaches 1, and reversed ones until it
				// falls to 0. At the end, TweenComplete's result decides whether the entry is
				// removed or kept.
				if (!i_savedVar.reverse) 
				{
					if (i_savedVar.percentage < 1.0f)
					{
						ValnorexTween.TweenUpdate(ref a_savedVar);
					}
					else 
					{
						if ( ValnorexTween.TweenComplete (ref a_savedVar) )
						{
							terminateList.Add (i_savedVar);
							continue;
						}
					}
				}
				else
				{
					if (i_savedVar.percentage > 0.0f)
					{
						ValnorexTween.TweenUpdate(ref a_savedVar);
					}
					else
					{
						if ( ValnorexTween.TweenComplete (ref a_savedVar) )
						{
							terminateList.Add (i_savedVar);
							continue;
						}
					}
				}
			}
			InProgress = false;
		}
		InProgress = false;
		foreach (SavedVariables i_terminated in terminateList)
		{
			// Remove from Update process
			m_savedVariablesList.Remove(i_terminated);
		}
		if (m_savedVariablesList.Count == 0)
		{
			IsDoingTween = false;
		}
	}

	void LookFunction ()
	{
		foreach (SavedVariables i_savedVar in m_savedVariablesList)
		{
			// Look updates are applied to this component's own GameObject, not to the entry's
			// target.
			if (i_savedVar.tweenArguments.Contains ("looktarget") && i_savedVar.isRunning == true)
			{
				if (i_savedVar.type == "move" || i_savedVar.type == "shake" || i_savedVar.type == "punch")
				{
					ValnorexTween.LookUpdate( gameObject, i_savedVar.tweenArguments);
				}
			}
		}
	}
	
	protected override void DestroyAllTweens ()
	{
		foreach (SavedVariables i_savedVar in m_savedVariablesList)
		{
			i_savedVar.terminate = true;
			DisableKinematic(i_savedVar);
		}
	}

	
	//-----------------------------------------------------------------------------
	//Private Functions
	//-----------------------------------------------------------------------------
	
	//Store tween parameters to BucketList and Reset m_tweens
	protected override void RegisterVariables ()
	{
		if (!InProgress)
		{
			if (m_savedVariablesList.Count == 0)
			{
				IsDoingTween = true;
			}
			ValnorexTween.RetrieveArgs(m_tweens, m_savedVariablesList);
		}
		else
		{
			// The tween is deferred because adding to the list during a pass would throw. The
			// clone keeps this call's arguments apart from later writes into m_tweens.
			Hashtable m_tweensCopy = (Hashtable)m_tweens.Clone();
			StartCoroutine("DelayedStart", m_tweensCopy); //Pause until current routine ends
		}
	}
	
	IEnumerator DelayedStart (Hashtable h)
	{
		// Waiting one frame lets the current fixed-step pass finish before RetrieveArgs changes
		// the list.
		yield return 0;
		if (m_savedVariablesList.Count == 0)
		{
			IsDoingTween = true;
		}
		ValnorexTween.RetrieveArgs(h, m_savedVariablesList);
	}
}
