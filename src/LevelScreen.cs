/// <summary>
/// Level screen: the current world's levels, level 1 being its intro cutscene; a tap on an
/// unlocked level plays it.
/// </summary>
public class LevelScreen : BackScreen
{
	public SpriteText m_Title = null;

	protected override void Start()
	{
		base.Start();

		m_Title.Text = LocalizationManager.Instance.GetString("ID_MissionName_" + ProgressionManager.Instance.CurrentWorld);
	}

	private void PlayLevel(int i_Level)
	{
		ProgressionManager progression = ProgressionManager.Instance;
		if (progression.GetLevelData(progression.CurrentWorld, i_Level).m_LevelUnlocked)
		{
			PlayButtonSfx();
			progression.GotoLevel(progression.CurrentWorld, i_Level);
		}
	}

	#region // UI Control

	public void Button_Level1_OnClick()
	{
		PlayLevel(1);
	}

	public void Button_Level2_OnClick()
	{
		PlayLevel(2);
	}

	public void Button_Level3_OnClick()
	{
		PlayLevel(3);
	}

	public void Button_Level4_OnClick()
	{
		PlayLevel(4);
	}

	public void Button_Level5_OnClick()
	{
		PlayLevel(5);
	}

	public void Button_Level6_OnClick()
	{
		PlayLevel(6);
	}

	#endregion
} // class LevelScreen
