using UnityEngine;

/// <summary>
/// A cutscene's display: one sprite per CutsceneManager.Characters, the speaker's name and line.
/// </summary>
public class CutSceneVisual : MonoBehaviour
{
	public PackedSprite[] m_CharacterSprites = null;
	public SpriteText m_TextName = null;
	public SpriteText m_TextSpeak = null;
}
