// Stand-in for EZ GUI's SpriteText (the UI plug-in's text label): plain text and hidden state, nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	string m_Text = string.Empty;
	bool m_Hidden;

	public string Text
	{
		get { return m_Text; }
		set { m_Text = value; }
	}

	public void Hide(bool tf)
	{
		m_Hidden = tf;
	}

	public bool IsHidden()
	{
		return m_Hidden;
	}
}
