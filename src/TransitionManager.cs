using UnityEngine;

/// <summary>
/// Holds the transition for the next screen load. Nothing is drawn: the load only waits the
/// transition's length (ApplicationManager.LoadScreen).
/// </summary>
public class TransitionManager : MonoBehaviour
{
	private static TransitionManager m_Instance = null;
	public static TransitionManager Instance
	{
		get { return m_Instance; }
	}

	public ApplicationConfig.TRANSITION m_Transition = ApplicationConfig.TRANSITION.FadeTransition;
	public float m_Duration = 0.0f;

	void Awake()
	{
		m_Instance = this;
	}

	public void SetNewTransition(ApplicationConfig.TRANSITION i_Transition, float i_Duration)
	{
		m_Transition = i_Transition;
		m_Duration = i_Duration;
	}

	/// <summary>
	/// The wait before the next load; the transition is used up.
	/// </summary>
	public float TakeDuration()
	{
		float duration = m_Duration;
		m_Duration = 0.0f;
		return duration;
	}
}
