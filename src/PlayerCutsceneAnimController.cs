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

	public AnimType CurrentAnim { get; private set; }

	void Update()
	{
		if (CurrentAnim == AnimType.GHOST && !IsPlaying(m_Ghost))
			SetSkipAnim();
	}

	public void SetArrival()
	{
		CurrentAnim = AnimType.GHOST;
		Play(m_Ghost);
	}

	public void SetSkipAnim()
	{
		CurrentAnim = AnimType.ARRIVAL;
		Play(m_Arrival);
	}

	public void SetCelebration()
	{
		CurrentAnim = AnimType.CELEBRATION;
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
