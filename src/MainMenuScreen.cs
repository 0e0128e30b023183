using UnityEngine;

public class MainMenuScreen : UIScreen
{
	public UIButton m_Button_Game = null;
	public UIButton m_Button_Help = null;
	public UIButton m_Button_Option = null;

	public SpriteText m_NumVersion = null;

	public SpriteText m_FrozenTimer = null;

	public SpriteText m_BundleDeal = null;

	public GameObject m_BundleButton = null;
	public GameObject m_IOAchievements = null;
	public GameObject m_AndroidAchievements = null;
	public GameObject m_AndroidLeaderboards = null;
	public GameObject m_MoreIxlevia = null;
	public GameObject m_MoreAdrenaline = null;
	public GameObject m_Susan = null;
	public GameObject m_Ginormica = null;

	private bool m_GPGS_Waiting = false;
	private bool m_GPGS_ShowAchievements = false;

	private bool m_AskForUpdate = false;
	private bool m_MustAskAge = false;
	private bool m_ShowGeneral = false;

	private float m_Timer = 0.5f;
	private string m_PathLight = "Lightmaps";
	private string m_NameLight = "LightProbe_MainMenu";
		
	private LightProbes m_LightProbe = null;

	public static bool s_AgeDone = false;

	public static bool m_ShowAd = false;
	private static int s_Counter = 0;

	#region // Methods

	protected override void OnDestroy()
	{
		m_Button_Game = null;
		m_Button_Help = null;
		m_Button_Option = null;
		m_NumVersion = null;

		m_AndroidCallback -= BackOnClick;
		Object.Destroy(m_LightProbe);

		base.OnDestroy();
	}

	// Unity method
	protected override void Awake()
	{
		m_ShowStaticBG = true;
		m_ShowAd = true;

		base.Awake();

		if (m_IOAchievements != null)
		{
			m_IOAchievements.SetActive(false);
		}

		if (m_AndroidAchievements != null)
		{
			m_AndroidAchievements.SetActive(true);
		}

		if (ProgressionManager.Instance.IsWorldUnlocked(6))
		{
			m_Ginormica.SetActive(true);
			m_Susan.SetActive(false);
		}
		else
		{
			m_Ginormica.SetActive(false);
			m_Susan.SetActive(true);
		}

		// Light probe used for the MainMenu. Change for each world!!
		Data.Load(m_PathLight, m_NameLight, typeof(LightProbes), OnLightLoaded);
	}

	private void OnLightLoaded(string _id, Object _obj)
	{
		m_LightProbe = Instantiate(_obj) as LightProbes;
		LightmapSettings.lightProbes = m_LightProbe;
	}

	// Unity Method
	protected override void Start()
	{
		base.Start();

		if (ApplicationManager.ApplicationData.m_FinalBuild != false)
		{
			m_NumVersion.gameObject.SetActive(false);
		}
		else
		{
			m_NumVersion.Text = "Version : " + ApplicationManager.ApplicationData.m_BuildVersion;
		}

		// If the FreezeManager is active, show Frozen Timer
		if (m_FrozenTimer != null)
		{
			m_FrozenTimer.Text = FreezeManager.Instance.GetTimeRemaining(true);
		}

		m_AskForUpdate = ApplicationManager.Instance.NeedToShowPopup();
		m_MustAskAge = !ProgressionManager.Instance.AgeAsked;

		ApplicationManager appMgr = ApplicationManager.Instance;

		if (!ProgressionManager.Instance.IsWorldUnlocked(2))
		{
			m_BundleButton.SetActive(false);
		}
		else
		{
			float discount = appMgr.BundleMagnet + appMgr.BundleKey + appMgr.BundleFreeze;
			discount = (1 - (3f / discount)) * 100;

			if (discount > 0)
			{
				m_BundleDeal.Text = discount.ToString() + "% off";
			}
			else
			{
				m_BundleDeal.Text = "66% off";
			}
		}

		if (ProgressionManager.Instance.Over13 == false)
		{
			m_MoreIxlevia.SetActive(false);
			m_MoreAdrenaline.SetActive(false);
		}

		m_AndroidCallback += BackOnClick;
	} // Start()

	// Unity Method
	protected override void Update()
	{
		base.Update();

		if (m_AskForUpdate == true)
		{
			m_Timer -= Time.deltaTime;
			if (m_Timer <= 0.0f)
			{
				m_MustAskAge = false;
				m_AskForUpdate = false;

				PopupManager.SetInfoOneButton info = new PopupManager.SetInfoOneButton(
					string.IsNullOrEmpty(ApplicationManager.Instance.PopupTitle()) == true ? "UPDATE" : ApplicationManager.Instance.PopupTitle(),
					string.IsNullOrEmpty(ApplicationManager.Instance.PopupDesc()) == true ? "Please Update" : ApplicationManager.Instance.PopupDesc(),
					ForceUpdateEnded, string.Empty);

				PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, info);
			}
		}
		else if (m_MustAskAge == true)
		{
			m_Timer -= Time.deltaTime;
			if (m_Timer <= 0.0f)
			{
				m_ShowAd = false;
				EnableButtons(false);
				m_MustAskAge = false;
				s_AgeDone = false;

				PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.AgeGatePopup);

				AgeGatePopup popup = PopupManager.Instance.m_CurrentPopup as AgeGatePopup;
				popup.AddCallback(AskAgeEnded);
			}
		}
		else if (m_ShowAd)
		{
			m_Timer -= Time.deltaTime;
			if (m_Timer <= 0.0f)
			{
				m_ShowAd = false;

				ApplicationManager.Ad ad = ApplicationManager.Instance.FindAdForIndex(ApplicationManager.AdLocation.MainMenu);
				if (ad != null)
				{
					s_Counter++;

					int val = ad.m_Val;
					bool repeating = (val < 0 ? true : false);

					if ((!repeating && s_Counter == ad.m_Val) || (repeating && s_Counter % ad.m_Val == 0))
					{
						FlurryAdsManager.Instance.ShowInterstitialWithName(ad.m_Ad);
					}
				}

				AdEnded();
			}
		}
		else if (m_ShowGeneral)
		{
			m_Timer -= Time.deltaTime;
			if (m_Timer <= 0.0f)
			{
				m_ShowGeneral = false;
				ProgressionManager.Instance.GeneralIntro = false;

				GeneralIntro();
			}
		}

		// If the FreezeManager is active, refresh the display for Frozen Timer
		if (m_FrozenTimer != null && m_FrozenTimer.gameObject.activeSelf == true)
		{
			m_FrozenTimer.Text = FreezeManager.Instance.GetTimeRemaining(true);
		}

#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            ProgressionManager.Instance.CheatUnlockMission(1);
        }
#endif

	}// Update()

	public override void UnlockScreen()
	{
		base.UnlockScreen();
	}

	private void ForceUpdateEnded()
	{
		m_Timer = 1.0f;

		m_MustAskAge = !ProgressionManager.Instance.AgeAsked;

		if (ApplicationManager.Instance.IsPopupForceQuit() == true)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
			Application.Quit();
		}
	}

	private void AskAgeEnded()
	{
		m_Timer = 1.0f;
		m_ShowAd = true;

		if (ProgressionManager.Instance.Over13 == false)
		{
			m_MoreIxlevia.SetActive(false);
			m_MoreAdrenaline.SetActive(false);
		}
		else
		{
			m_MoreIxlevia.SetActive(true);
			m_MoreAdrenaline.SetActive(true);
		}

		ProfileManager.Instance.SaveAllFiles();
	}

	private void AdEnded()
	{
		if (ProgressionManager.Instance.GeneralIntro == true)
		{
			m_Timer = 0.5f;
			m_ShowGeneral = true;
		}
		else
		{
			EnableButtons(true);
		}
	}
	
	public void GeneralIntro()
	{
		string[] text = new string[3];
		text[0] = LocalizationManager.Instance.GetString("ID_Intro01");
		text[1] = LocalizationManager.Instance.GetString("ID_Intro02");
		text[2] = LocalizationManager.Instance.GetString("ID_Intro03");

		PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.GeneralMongerPopup);

		OneTapPopup popup = PopupManager.Instance.m_CurrentPopup as OneTapPopup;
		popup.Init(text, GeneralEnded, 0.5f);
	}

	private void GeneralEnded()
	{
		EnableButtons(true);
	}

	private void EnableButtons(bool i_Enable)
	{
		UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton>();

		foreach (UIButton each in buttons)
		{
			each.SetControlState(i_Enable == true ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
		}
	}

	// Called from Play button
	public void Button_Play_OnClick()
	{
		// Load Screen
		TransitionManager.Instance.SetNewTransition(ApplicationConfig.TRANSITION.FadeTransition, 0.5f);

		if (ProgressionManager.Instance.WorldPlayed(1) == false)
		{
			ProgressionManager.Instance.GotoLevel(1, 1);
		}
		else
		{
			ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MissionsScreen);
		}

		PlayButtonSfx();
	}

	// Called from Help button
	public void Button_Help_OnClick()
	{
		// Load Screen
		TransitionManager.Instance.SetNewTransition(ApplicationConfig.TRANSITION.FadeTransition, 0.5f);
		ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.HelpScreen);

		PlayButtonSfx();
	}

	// Called from Options button
	public void Button_Options_OnClick()
	{
		// Load Screen
		TransitionManager.Instance.SetNewTransition(ApplicationConfig.TRANSITION.FadeTransition, 0.5f);
		ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.OptionScreen);

		PlayButtonSfx();
	}

	public void Button_Shop_OnClick()
	{
		// Load Screen
		ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.ShopScreen);

		PlayButtonSfx();
	}

	public void Button_Bundle_OnClick()
	{
		PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.BundlePopup);

		PlayButtonSfx();
	}

	public void Button_URL()
	{
		ApplicationManager.Instance.mMoreGamesTapped = 1;
		PlayButtonSfx();
		Application.OpenURL("http://www.partner-studio.example/mobile");
	}

	// Called from Leader Board button
	public void Button_LeaderBoard_OnClick()
	{
		if (m_GPGS_Waiting == true)
		{
			return;
		}

		if (CheckGPGSAvailability() == false)
		{
			return;
		}

		if (GooglePlayGameServicesManager.IsLoggedIn() == true)
		{
			GooglePlayGameServicesManager.ShowAllLeaderboards();
		}
		else
		{
			m_GPGS_ShowAchievements = false;
			m_GPGS_Waiting = GooglePlayGameServicesManager.Login(GPGS_LoginSuccess, GPGS_LoginFailed);
		}
	}

	// Called from Game Center Button
	public void Button_GameCenter_OnClick()
	{
		Button_GPGSAchievement_OnClick();
	}

	#region // Google Play Game Services

	private bool CheckGPGSAvailability()
	{
		if (GooglePlayGameServicesManager.IsAvailable() == false)
		{
			PopupManager.SetInfoOneButton info = new PopupManager.SetInfoOneButton(LocalizationManager.Instance.GetString("id_GoogleError_Title"),
					LocalizationManager.Instance.GetString("id_GoogleError_Text"), GPGS_ShowError, string.Empty);
			PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, info);
			
			return false;
		}

		return true;
	}

	// Called from Android Leader Board Button
	public void Button_Android_Leaderboards_OnClick()
	{
		if(GooglePlayGameServicesManager.IsLoggedIn() == true)
		{
			GooglePlayGameServicesManager.ShowAllLeaderboards();
		}
		else
		{
			GooglePlayGameServicesManager.Login(null, null);
		}
	}

	// Called from Achievements Button
	public void Button_GPGSAchievement_OnClick()
	{
		if (m_GPGS_Waiting == true)
		{
			return;
		}

		if (CheckGPGSAvailability() == false)
		{
			return;
		}

		if (GooglePlayGameServicesManager.IsLoggedIn() == true)
		{
			GooglePlayGameServicesManager.ShowAchievements();
		}
		else
		{
			m_GPGS_ShowAchievements = true;
			m_GPGS_Waiting = GooglePlayGameServicesManager.Login(GPGS_LoginSuccess, GPGS_LoginFailed);
		}
	}

	protected void GPGS_LoginSuccess()
	{
		m_GPGS_Waiting = false;

		if (m_GPGS_ShowAchievements)
		{
			Button_GPGSAchievement_OnClick();
		}
	}

	protected void GPGS_LoginFailed(string ao_Error)
	{
		string strErrorMessage = string.Empty;
#if !UNITY_IPHONE
		strErrorMessage = "Google Play Game Services Error";
#endif

		PopupManager.SetInfoTwoButton info = new PopupManager.SetInfoTwoButton(LocalizationManager.Instance.GetString("id_GoogleError_Title"),
		                                           		LocalizationManager.Instance.GetString("id_GoogleError_Text"),
														GPGS_ShowError, string.Empty, GPGS_ShowError, string.Empty);

		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.TwoButtonPopup, info);
	}

	protected void GPGS_ShowError()
	{
		m_GPGS_Waiting = false;
	}

	#endregion

	public void BackOnClick()
	{
		if (PopupManager.Instance.m_ListPopup.Count == 0)
		{
			PopupManager.SetInfoTwoButton info = new PopupManager.SetInfoTwoButton(LocalizationManager.Instance.GetString("ID_QuitPopup_Title"), LocalizationManager.Instance.GetString("ID_QuitPopup_Message"),
										 				OnCancelQuit, LocalizationManager.Instance.GetString("ID_QuitPopup_No"),
										 				OnQuit, LocalizationManager.Instance.GetString("ID_QuitPopup_Yes"));
			PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.TwoButtonPopup, info);
			
		}
		else
		{
			m_BackPressed = false;
		}
	}

	// Called from Android PopUp
	public void OnQuit()
	{
		Application.Quit();
	}

	// Called from Android PopUp
	public void OnCancelQuit()
	{
		m_BackPressed = false;
	}

	// Called from Cheat button
	// Unlocks all levels and missions for testing purpose
	public void Button_Cheat_OnClick()
	{
		ProgressionManager.Instance.CheatUnlockAll();

		for (int i = 0; i < ProgressionManager.Instance.m_MedalsNeededToUnlock.Length; i++)
		{
			ProgressionManager.Instance.m_MedalsNeededToUnlock[i] = 0;
		}
	}

	// Resets the profile and the achievements
	public void Button_RemoveAchievements_OnClick()
	{
		// Reset Profile
		ProfileManager.Instance.ResetAllFiles();

		// Reset Achievements
		AchievementManager.Instance.ResetAchievements();
	}

	// Called from MoreAdrenaline
	public void Button_URL_Adr()
	{
		ApplicationManager.Instance.mMoreGamesTapped = 2;
		PlayButtonSfx();
		Application.OpenURL("http://m.game-studio.example/more/cta/2");
	}

	#endregion
} // class MainMenuScreen
