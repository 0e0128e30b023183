using System.Collections.Generic;

/// <summary>
/// Help screen: shows the help topics of HelpManager's data one after another; the popup's button
/// moves to the next.
/// </summary>
public class HelpScreen : BackScreen
{
	private int m_Topic = 0;

	protected override void Start()
	{
		base.Start();

		ShowNextTopic();
	}

	private void ShowNextTopic()
	{
		List<string> topics = new List<string>(HelpManager.Instance.m_HelpGlobalData.m_HelpType.Keys);
		if (m_Topic < topics.Count)
		{
			HelpManager.HelpType topic = (HelpManager.HelpType)System.Enum.Parse(typeof(HelpManager.HelpType), topics[m_Topic++]);
			HelpManager.Instance.ShowPopup(topic, ShowNextTopic);
		}
	}

	#region // UI Control

	public override void Button_Back_OnClick()
	{
		// The open topic leaves with the screen, without moving to the next.
		BasePopup popup = PopupManager.Instance.FindPopup(ApplicationConfig.POPUP.HelpPopup);
		if (popup != null)
		{
			PopupManager.Instance.HidePopup(popup);
		}
		base.Button_Back_OnClick();
	}

	#endregion
} // class HelpScreen
