using UnityEngine;

/// <summary>
/// One world's folder in the missions list: its name and id, a classified cover while it is
/// locked, its presidential medal. A tap opens the world when it is unlocked and clicks are
/// allowed. The last panel is the "coming soon" folder, never unlocked.
/// </summary>
public class Panel_MissionSelect : UIListItemContainer
{
	public SpriteText m_TextName = null;
	public SpriteText m_TextId = null;
	public GameObject m_Locked = null;
	public PackedSprite m_Medal = null;
	public PackedSprite m_Declassified = null;

	[HideInInspector] public bool m_AllowClicks = true;

	private int m_World = 0;
	private Camera m_Camera = null;

	public void Init(string i_Name, string i_Id, int i_Index, Camera i_Camera)
	{
		ProgressionManager progression = ProgressionManager.Instance;
		m_World = i_Index + 1;
		m_Camera = i_Camera;
		m_TextName.Text = i_Name;
		m_TextId.Text = i_Id;

		// A world unlocked or medalled since the last visit looks as before until its sequence plays.
		m_Locked.SetActive(!progression.IsWorldUnlocked(m_World) || m_World == progression.m_WorldUnlockEarned);
		m_Medal.Hide(!progression.HasWorldMedal(m_World) || m_World == progression.m_WorldMedalEarned);
		m_Declassified.Hide(true);
	}

	public void PlayMedalEarned()
	{
		m_Medal.Hide(false);
		m_Medal.PlayAnim("MedalEarned");
	}

	public void PlayDeclassified()
	{
		m_Locked.SetActive(false);
		m_Declassified.Hide(false);
		m_Declassified.PlayAnim("Declassified");
	}

	// Called from the panel's button: a world never played starts with its intro cutscene.
	public void Button_Mission_OnClick()
	{
		ProgressionManager progression = ProgressionManager.Instance;
		if (!m_AllowClicks || !progression.IsWorldUnlocked(m_World))
		{
			return;
		}

		progression.CurrentWorld = m_World;
		if (progression.WorldPlayed(m_World))
		{
			ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.LevelScreen);
		}
		else
		{
			progression.GotoLevel(m_World, progression.IntroCutsceneLevel);
		}
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_clic);
	}
}
