using UnityEngine;

/// <summary>
/// Plays the creature's (or turkey's) animations; a stun lasts its given time, then idle resumes.
/// </summary>
public class CovertonAnimController : MonoBehaviour
{
	public Animation m_Animation;
	public AnimationClip m_Idle, m_Hurt, m_TouchBob, m_Stunned;

	public void SetHurt()
	{
		Play(m_Hurt);
	}

	public void TouchBob()
	{
		Play(m_TouchBob);
	}

	/// <summary>
	/// Stunned for i_Duration seconds by an impact of velocity i_ImpactVelocity.
	/// </summary>
	public void StunBySomething(Vector3 i_ImpactVelocity, float i_Duration)
	{
		Play(m_Stunned);
		CancelInvoke("EndStun");
		Invoke("EndStun", i_Duration);
	}

	private void EndStun()
	{
		Play(m_Idle);
	}

	private void Play(AnimationClip i_Clip)
	{
		if (m_Animation && i_Clip)
			m_Animation.Play(i_Clip);
	}
}
