using System.Collections;
using UnityEngine;

/// <summary>
/// The level's tutorial: each element shows its message on the HUD the first time its trigger is
/// reached. A level without elements lets every trigger pass.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	[System.Serializable]
	public class TutorialElement
	{
		public enum Trigger
		{
			LevelStart,
			AllDoorsOpen,
			BobFrozen,
			TouchLaser
		}

		public Trigger m_Trigger;
		public string m_TextID;
		/// <summary>
		/// The message asks for a double tap; the end of a flip removes it.
		/// </summary>
		public bool m_DoubleTap;
		[HideInInspector]
		public bool m_Done;
	}

	private static TutorialManager m_Instance;
	public static TutorialManager Instance { get { return m_Instance; } }

	public TutorialElement[] m_Elements = new TutorialElement[0];

	private TutorialElement m_Shown;

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
			m_Instance = null;
	}

	/// <summary>
	/// Shows, after i_Delay seconds, the first element of that trigger not shown yet. Returns true
	/// when a tutorial took over.
	/// </summary>
	public bool TriggerReached(TutorialElement.Trigger i_Trigger, float i_Delay = 0f)
	{
		foreach (TutorialElement l_Element in m_Elements)
		{
			if (!l_Element.m_Done && l_Element.m_Trigger == i_Trigger)
			{
				l_Element.m_Done = true;
				StartCoroutine(Show(l_Element, i_Delay));
				return true;
			}
		}
		return false;
	}

	private IEnumerator Show(TutorialElement i_Element, float i_Delay)
	{
		yield return new WaitForSeconds(i_Delay);
		m_Shown = i_Element;
		HUDManager.Instance.ShowMessage(LocalizationManager.Instance.GetString(i_Element.m_TextID));
	}

	public void RemoveDoubleTapMessage()
	{
		if (m_Shown != null && m_Shown.m_DoubleTap)
		{
			m_Shown = null;
			HUDManager.Instance.RemoveMessage();
		}
	}
}
