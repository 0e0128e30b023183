// Stand-in for EZ GUI's PackedSprite (the UI plug-in's animated sprite): hidden state, colour and the animation last played.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public Color color = Color.white;
	// The animation asked last: by name (index -1), or by index (name null).
	public string playingAnimName;
	public int playingAnimIndex = -1;
	bool m_Hidden;

	public void Hide(bool tf)
	{
		m_Hidden = tf;
	}

	public bool IsHidden()
	{
		return m_Hidden;
	}

	public void PlayAnim(string name)
	{
		playingAnimName = name;
		playingAnimIndex = -1;
	}

	public void PlayAnim(int index)
	{
		playingAnimName = null;
		playingAnimIndex = index;
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}
