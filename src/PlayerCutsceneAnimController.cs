using UnityEngine;

public enum AnimType
{
	NONE,
	GHOST,
	ARRIVAL,
	CELEBRATION
}

/// <summary>
/// Plays the hero's cutscene model: the arrival starts with the ghost animation, which a touch may
/// skip, then the arrival itself; and the celebration at the end.
/// </summary>
public class PlayerCutsceneAnimController : MonoBehaviour
{
	public Animation m_Animation;
	public AnimationClip m_Ghost, m_Arrival, m_Celebration;

	private AnimType m_CurrentAnim;

	public AnimType CurrentAnim
	{
		get { return m_CurrentAnim; }
	}

	public bool IsCelebrating
	{
		get { return m_CurrentAnim == AnimType.CELEBRATION && IsPlaying(m_Celebration); }
	}

	void Update()
	{
		if (m_CurrentAnim == AnimType.GHOST && !IsPlaying(m_Ghost))
			SetSkipAnim();
	}

	public void SetArrival()
	{
		m_CurrentAnim = AnimType.GHOST;
		Play(m_Ghost);
	}

	public void SetSkipAnim()
	{
		m_CurrentAnim = AnimType.ARRIVAL;
		Play(m_Arrival);
	}

	public void SetCelebration()
	{
		m_CurrentAnim = AnimType.CELEBRATION;
		Play(m_Celebration);
	}

	private bool IsPlaying(AnimationClip i_Clip)
	{
		return m_Animation && i_Clip && m_Animation.IsPlaying(i_Clip.name);
	}

	private void Play(AnimationClip i_Clip)
	{
		if (m_Animation && i_Clip)
			m_Animation.Play(i_Clip);
	}
}
