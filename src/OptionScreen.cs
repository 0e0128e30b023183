/*
 * Shows and toggles the music and sound effect settings held by OptionsManager, and links to
 * credits, help, purchase restore and the age gate. Each toggle writes the OptionsManager value,
 * applies it with ApplyAudioVolume, then calls SetupScreen, which redraws icons, button animations
 * and labels from the stored values. Leaving through the back button or hardware back saves the
 * profile files before returning to the previous screen.
 */
using UnityEngine;

public class OptionScreen : UIScreen
{
	public SpriteText m_Title = null;
	public SpriteText m_TextBtnSound = null;
	public SpriteText m_TextBtnMusic = null;
	public SpriteText m_TextBtnRestore = null;

	public PackedSprite m_IconSound = null;
	public PackedSprite m_IconMusic = null;
	public Renderer m_IconSoundOff = null;
	public Renderer m_IconMusicOff = null;

	public PackedSprite m_IconBtnSound = null;
	public PackedSprite m_IconBtnMusic = null;
	public Color m_ActiveColor;
	public Color m_DesactiveColor;


	#region // Methods

	protected override void OnDestroy()
	{
		// Undoes the Awake subscription so hardware back no longer reaches a destroyed screen.
		m_AndroidCallback -= BackOnClick;
		base.OnDestroy();
	}

	protected override void Awake()
	{
		base.Awake();

		m_AndroidCallback += BackOnClick;
	}

	// Unity Method
	protected override void Start()
	{
		base.Start();

		m_Title.Text = LocalizationManager.Instance.GetString("ID_Options_Title");

		SetupScreen();
	}

	public override void ShowScreen()
	{
		base.ShowScreen();
	}

	public override void HideScreen()
	{
		base.HideScreen();
	}

	public override void UnlockScreen()
	{
		base.UnlockScreen();
	}

	/// <summary>
	/// Only a value of exactly 0 shows the off state; any other volume, such as 0.5, shows on.
	/// </summary>
	private void SetupScreen()
	{
		// Set data
		if (OptionsManager.Instance.m_Music == 0.0f)
		{
			m_IconMusic.SetColor(m_DesactiveColor);
			m_IconMusicOff.enabled = true;
			m_IconBtnMusic.PlayAnim("OFF");
			m_TextBtnMusic.Text = LocalizationManager.Instance.GetString("ID_Options_OffBtn");
		}
		else
		{
			m_IconMusic.SetColor(m_ActiveColor);
			m_IconMusicOff.enabled = false;
			m_IconBtnMusic.PlayAnim("ON");
			m_TextBtnMusic.Text = LocalizationManager.Instance.GetString("ID_Options_OnBtn");
		}

		if (OptionsManager.Instance.m_SoundFX == 0.0f)
		{
			m_IconSound.SetColor(m_DesactiveColor);
			m_IconSoundOff.enabled = true;
			m_IconBtnSound.PlayAnim("OFF");
			m_TextBtnSound.Text = LocalizationManager.Instance.GetString("ID_Options_OffBtn");
		}
		else
		{
			m_IconSound.SetColor(m_ActiveColor);
			m_IconSoundOff.enabled = false;
			m_IconBtnSound.PlayAnim("ON");
			m_TextBtnSound.Text = LocalizationManager.Instance.GetString("ID_Options_OnBtn");
		}

		m_TextBtnRestore.Text = LocalizationManager.Instance.GetString("id_restoreBtn");
	}

	#region // UI Control

	public void Button_Back_OnClick()
	{
		// Saves before leaving so changed settings are written out; hardware back takes the same
		// path.
		ProfileManager.Instance.SaveAllFiles();
		ApplicationManager.Instance.LoadPreviousScreen();
		PlayButtonSfx();
	}

	public void Button_Restore_OnClick()
	{
		PurchaseManager.Instance.RestoreCompletedPurchase();
	}

	public void BackOnClick()
	{
		Button_Back_OnClick();
	}

	public void OnClick_Credit()
	{
		PlayButtonSfx();

		// The inherited m_BackPressed blocks navigation once back has been pressed; the click
		// sound still plays.
		if (m_BackPressed == false)
		{
			ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.CreditScreen);
		}
	}

	public void OnClick_Help()
	{
		PlayButtonSfx();

		if (m_BackPressed == false)
		{
			ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.HelpScreen);
		}
	}

	// Called from Music button
	public void OnClick_Music()
	{
		PlayButtonSfx();

		if (m_BackPressed == false)
		{
			// Only exactly 1.0 counts as on: 1.0 becomes 0.0, while any other value, including
			// 0.5, becomes 1.0, so a button showing ON at 0.5 still shows ON after the tap.
			if (OptionsManager.Instance.m_Music == 1.0f)
			{
				OptionsManager.Instance.m_Music = 0.0f;
			}
			else
			{
				OptionsManager.Instance.m_Music = 1.0f;
			}

			OptionsManager.Instance.ApplyAudioVolume();
		}

		// Runs even when the change was skipped, so the display matches the stored values after
		// each tap.
		SetupScreen();
	}
	
	// Called from SFX button
	public void OnClick_SFX()
	{
		PlayButtonSfx();

		if (m_BackPressed == false)
		{
			// Same rule as music: exactly 1.0 turns off, anything else becomes 1.0.
			if (OptionsManager.Instance.m_SoundFX == 1.0f)
			{
				OptionsManager.Instance.m_SoundFX = 0.0f;
			}
			else
			{
				OptionsManager.Instance.m_SoundFX = 1.0f;
			}

			OptionsManager.Instance.ApplyAudioVolume();
		}

		SetupScreen();
	}

	// Called fom Change Age button
	public void OnClick_Age()
	{
		PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.AgeGatePopup);

		AgeGatePopup popup = PopupManager.Instance.m_CurrentPopup as AgeGatePopup;
		// The callback runs SaveAllFiles once the age gate reports back.
		popup.AddCallback(AskAgeEnded);
	}

	private void AskAgeEnded()
	{
		ProfileManager.Instance.SaveAllFiles();
	}
	#endregion

	#endregion
} // class OptionScreen
