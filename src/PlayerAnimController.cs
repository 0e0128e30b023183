/*
 * Maps each gameplay event to one clip on m_Animation. Play does nothing when the Animation or the
 * clip is unset, so any clip may be left empty without failing.
 */
using UnityEngine;

/// <summary>
/// Plays the hero's gameplay animations.
/// </summary>
public class PlayerAnimController : MonoBehaviour
{
	public Animation m_Animation;
	public AnimationClip m_Start, m_Ended, m_Grab, m_Freeze, m_Unfreeze;

	public void StartLevel()
	{
		Play(m_Start);
	}

	public void SetEnded()
	{
		Play(m_Ended);
	}

	public void GrabACollectable(Collider i_Collectable)
	{
		Play(m_Grab);
	}

	public void SetFreeze(bool i_Frozen)
	{
		Play(i_Frozen ? m_Freeze : m_Unfreeze);
	}

	private void Play(AnimationClip i_Clip)
	{
		if (m_Animation && i_Clip)
			m_Animation.Play(i_Clip);
	}
}
