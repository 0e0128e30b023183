/*
 * Builds a scrolling list of mission-select panels, one per world, and plays a timed reward
 * sequence when ProgressionManager has pending results. Start launches a coroutine that adds one
 * panel per frame and then checks the progression flags. If any flag is set, Update steps
 * m_SequenceIndex through the medal, presidential popup, scroll, declassify and mission popup
 * steps, each waiting from the time NextSequence recorded. While a sequence or popup runs,
 * EnableMissions(false) blocks panel clicks, the back button and scrolling, and
 * InvokeEnableMissions restores them through Update.
 */
using UnityEngine;
using System.Collections;

public class MissionsScreen : UIScreen
{
	/// <summary>
	/// Replaced in Awake by the Panel_MissionSelect prefab loaded from Resources, so any value set
	/// in the inspector is overwritten.
	/// </summary>
	public GameObject m_Panel = null;
	public UIScrollList m_ScrollList = null;
	public UIButton m_BackButton = null;

	// To show sequence between mission
	private bool m_MissionSequence = false;
	/// <summary>
	/// Set once step 2 opens its popup, so that step does not open it again on later frames while
	/// the index stays at 2.
	/// </summary>
	private bool m_WaitForPopup = false;

	// After a sequence, ask to enable mission buttons
	private bool m_EnableMissions = false;
	/// <summary>
	/// True when the sequence runs only for the presidential medal; step 1 then skips the panel
	/// animation and step 2 shows the no-medal popup.
	/// </summary>
	private bool m_ShowPresident = false;

	private int m_SequenceIndex = 0;
	/// <summary>
	/// Time.time when the current step began; each step's delay of 1 s or 0.5 s is measured from
	/// it.
	/// </summary>
	private float m_SequenceStart = 0.0f;
	private float m_TimeTillEnable = 0.0f;

	// Used to know if the ComingSoon icon is centered, show a quip
	private UIListItemContainer m_ComingSoonFolder = null;
	/// <summary>
	/// Kept so the coming soon popup opens only when the list snaps onto that folder from a
	/// different item.
	/// </summary>
	private IUIListObject m_LastFolderSnapped = null;

	/// <summary>
	/// Indexed from 0 while world numbers start at 1, so world N is at index N - 1; the last entry
	/// is the coming soon panel.
	/// </summary>
	private Panel_MissionSelect[] m_MissionPanels = null;

	// To be usable from patch note quip
	private static MissionsScreen m_Instance = null;
	/// <summary>
	/// Set in Awake and reset to null in OnDestroy, so it is null while no missions screen exists.
	/// </summary>
	public static MissionsScreen Instance
	{
		get
		{
			return m_Instance;
		}
	}

	#region // Methods

	protected override void OnDestroy()
	{
		m_AndroidCallback -= BackOnClick;

		// Reset the pointer on the static
		m_Instance = null;

		base.OnDestroy();
	}

	// Unity method
	protected override void Awake()
	{
		base.Awake();

		m_AndroidCallback += BackOnClick;

		// The panel prefab (Resources/Panel_MissionSelect), one per world
		m_Panel = Resources.Load("Panel_MissionSelect") as GameObject;

		// Set this as the Instance member
		m_Instance = this;
	}

	// Unity Method
	protected override void Start()
	{
		base.Start();

		// Panels are added over several frames, so m_MissionPanels is not filled when Start
		// returns.
		StartCoroutine("InitScrollList");
	}
	
	// Unity Method
	protected override void Update()
	{
		base.Update();

		if (m_MissionSequence == true)
		{
			// Additional delay for smooth fade in
			if (m_SequenceIndex == 0 && Time.time - m_SequenceStart >= 1.0f)
			{
				NextSequence();
			}

			// If showing the medal earned sequence, play it
			if (m_SequenceIndex == 1)
			{
				// -1 means no world medal is pending; the sequence then goes to the unlock steps
				// or ends, and the return skips the rest of Update for this frame.
				if (ProgressionManager.Instance.m_WorldMedalEarned == -1)
				{
					EndMedalEarnedSequence();
					return;
				}
				else
				{
					if (Time.time - m_SequenceStart >= 0.5f)
					{
						if (m_ShowPresident == false)
						{
							// World numbers are 1-based, so a medal for world 3 plays on
							// m_MissionPanels[2].
							m_MissionPanels[ProgressionManager.Instance.m_WorldMedalEarned - 1].PlayMedalEarned();
						}
						
						ProgressionManager.Instance.m_WorldMedalEarned = -1;
						ProgressionManager.Instance.m_ShowPresidentMedals = false;

						NextSequence();
					}
				}
			}

			// Play popup only after fx are shown
			if (m_SequenceIndex == 2 && Time.time - m_SequenceStart >= 0.5f && m_WaitForPopup == false)
			{
				if (m_ShowPresident == true)
				{
					// Both popups call EndMedalEarnedSequence when dismissed, which moves on to
					// step 3 if a world unlock is pending.
					PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.PresidentNoMedPopup);
					OneTapPopup popup = PopupManager.Instance.m_CurrentPopup as OneTapPopup;
					popup.Init(LocalizationManager.Instance.GetString("ID_PresidentialMedalTuto_Text"), EndMedalEarnedSequence);
				}
				else
				{
					PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.PresidentPopup);
					OneTapPopup popup = PopupManager.Instance.m_CurrentPopup as OneTapPopup;
					popup.Init(LocalizationManager.Instance.GetString("ID_PresidentialMedal_Text"), EndMedalEarnedSequence);
				}
				
				m_WaitForPopup = true;

				Invoke("KiipReward", 2.0f);
			}

			// If showing the unlock sequence, scroll the list
			if (m_SequenceIndex == 3 && Time.time - m_SequenceStart >= 1.0f)
			{
				// Scrolls over 0.5 s to the unlocked world's panel, so the declassified stamp of
				// step 4 plays on a visible panel.
				m_ScrollList.ScrollToItem(m_ScrollList.GetItem(ProgressionManager.Instance.m_WorldUnlockEarned - 1), 0.5f, EZAnimation.EASING_TYPE.ExponentialOut);
				NextSequence();
			}

			// Show the declassified animation
			if (m_SequenceIndex == 4 && Time.time - m_SequenceStart >= 0.5f)
			{
				m_AudioManager.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_unlock);

				m_MissionPanels[ProgressionManager.Instance.m_WorldUnlockEarned - 1].PlayDeclassified();
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_stamp);

				ProgressionManager.Instance.m_WorldUnlockEarned = -1;

				NextSequence();
			}

			// Show the mission popup, with a note if mission 4 or mission 6 has been completed
			if (m_SequenceIndex == 5 && Time.time - m_SequenceStart >= 0.5f)
			{
				PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.GeneralMongerPopup);
				OneTapPopup popup = PopupManager.Instance.m_CurrentPopup as OneTapPopup;
				System.Collections.Generic.List<string> popupTexts = new System.Collections.Generic.List<string>();

				// Only one note is added; mission 4 wins and mission 6 stays flagged if both are
				// set, so ItemSnapped can still show it.
				if (ProgressionManager.Instance.m_Mission4Completed == true)
				{
					popupTexts.Add(LocalizationManager.Instance.GetString("id_FinishMission4"));
					ProgressionManager.Instance.m_Mission4Completed = false;
				}
				else if (ProgressionManager.Instance.m_Mission6Completed == true)
				{
					popupTexts.Add(LocalizationManager.Instance.GetString("id_FinishMission6"));
					ProgressionManager.Instance.m_Mission6Completed = false;
				}

				// If the next world is still locked, {0} in ID_MissionLocked_Stars is replaced by
				// MedalsLeftToUnlock, for example 3 gives "3".
				if (ProgressionManager.Instance.IsWorldUnlocked(ProgressionManager.Instance.CurrentWorld + 1) == true)
				{
					popupTexts.Add(LocalizationManager.Instance.GetString("ID_NewMission_Text"));
				}
				else
				{
					popupTexts.Add(LocalizationManager.Instance.GetString("ID_MissionLocked_Stars").Replace("{0}", ProgressionManager.Instance.MedalsLeftToUnlock(ProgressionManager.Instance.CurrentWorld + 1).ToString()));
				}

				popup.Init(popupTexts.ToArray(), InvokeEnableMissions);

				// EndSequence enables the missions at once while the popup is open; the
				// InvokeEnableMissions callback enables them again after it closes.
				EndSequence();
			}

			// Scroll to coming soon icon in the end of every sequences
			if (m_SequenceIndex == 6 && Time.time - m_SequenceStart >= 1.0f)
			{
				m_ScrollList.ScrollToItem(m_ScrollList.GetItem(m_MissionPanels.Length - 1), 0.5f, EZAnimation.EASING_TYPE.ExponentialOut);
				EndSequence();
			}
		}

		// Runs once per request, at least 0.2 s after InvokeEnableMissions.
		if (m_EnableMissions == true && Time.time - m_TimeTillEnable >= 0.2f)
		{
			m_EnableMissions = false;
			EnableMissions(true);
		}
	}

	private void KiipReward()
	{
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

	private IEnumerator InitScrollList()
	{
		// Store a reference to all the panels
		m_MissionPanels = new Panel_MissionSelect[ProgressionManager.Instance.WorldsCount];

		// Yields before each panel, so with 8 worlds the list takes 8 frames to fill.
		for (int i = 0; i < ProgressionManager.Instance.WorldsCount; i++)
		{
			yield return 0;
			AddPanel(i);
		}

		m_ScrollList.AddOnBeginDragDelegate(PlaySwipeSound);
		// CurrentWorld is 1-based, so world 1 shows item 0; a duration of 0 jumps without
		// animation.
		m_ScrollList.ScrollToItem(ProgressionManager.Instance.CurrentWorld - 1, 0.0f);

		// Show new unlocked world
		if (ProgressionManager.Instance.m_WorldMedalEarned != -1 || ProgressionManager.Instance.m_WorldUnlockEarned != -1
			|| ProgressionManager.Instance.m_ShowPresidentMedals == true || ProgressionManager.Instance.m_Mission4Completed == true
			|| ProgressionManager.Instance.m_Mission6Completed == true || ProgressionManager.Instance.m_ScrollToComingSoon == true)
		{
			m_MissionSequence = true;
			NextSequence(0);
			EnableMissions(false);

			// If intro OR buying president, show presidential medal anyway for animation
			if (ProgressionManager.Instance.m_ShowPresidentMedals == true && ProgressionManager.Instance.m_WorldMedalEarned == -1)
			{
				m_ShowPresident = true;
				ProgressionManager.Instance.m_WorldMedalEarned = 1;
			}
		}
	}

	private void AddPanel(int _i)
	{
		GameObject panel = Instantiate(m_Panel) as GameObject;

		Panel_MissionSelect misPanel = panel.GetComponent<Panel_MissionSelect>();
		// Localization keys are 1-based, so panel 0 reads ID_MissionName_1 and ID_MissionID_1.
		int index = _i + 1;
		misPanel.Init(LocalizationManager.Instance.GetString("ID_MissionName_" + index.ToString()),
						LocalizationManager.Instance.GetString("ID_MissionID_" + index.ToString()),
						_i, mCamera);

		m_MissionPanels[_i] = misPanel;

		// Last element of Panel array is the ComingSoon icon
		if (_i == ProgressionManager.Instance.WorldsCount - 1)
		{
			// Its container is kept so ItemSnapped can recognise the folder by reference.
			m_ComingSoonFolder = panel.GetComponent<UIListItemContainer>();
		}

		m_ScrollList.AddItem(panel);
		m_ScrollList.AddItemSnappedDelegate(ItemSnapped);
	}

	private void PlaySwipeSound()
	{
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_swipe);
	}

	// Detect  if coming soon folder is active
	private void ItemSnapped(IUIListObject i_Item)
	{
		// Acts only when the coming soon folder becomes the snapped item after a different one;
		// snapping it again does nothing.
		if (i_Item == m_ComingSoonFolder && m_LastFolderSnapped != i_Item)
		{
			EnableMissions(false);

			PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.GeneralMongerPopup);
			OneTapPopup popup = PopupManager.Instance.m_CurrentPopup as OneTapPopup;

			// A pending mission 4 or 6 note replaces the ID_More_Text message, and its flag is
			// cleared so it shows once.
			if (ProgressionManager.Instance.m_Mission4Completed == true || ProgressionManager.Instance.m_Mission6Completed == true)
			{
				if (ProgressionManager.Instance.m_Mission4Completed == true)
				{
					popup.Init(LocalizationManager.Instance.GetString("id_FinishMission4"), InvokeEnableMissions);
					ProgressionManager.Instance.m_Mission4Completed = false;
				}
				else if (ProgressionManager.Instance.m_Mission6Completed == true)
				{
					popup.Init(LocalizationManager.Instance.GetString("id_FinishMission6"), InvokeEnableMissions);
					ProgressionManager.Instance.m_Mission6Completed = false;
				}
			}
			else
			{
				popup.Init(LocalizationManager.Instance.GetString("ID_More_Text"), InvokeEnableMissions);
			}

		}

		m_LastFolderSnapped = i_Item;
	}

	private void NextSequence(int i_Sequence = -1)
	{
		// The default -1 advances one step; any other value jumps there, as EndMedalEarnedSequence
		// does with 3.
		if (i_Sequence == -1)
		{
			m_SequenceIndex++;
		}
		else
		{
			m_SequenceIndex = i_Sequence;
		}

		m_SequenceStart = Time.time;
	}

	private void EndSequence()
	{
		EnableMissions(true);
		m_MissionSequence = false;
	}

	private void EndMedalEarnedSequence()
	{
		// A pending world unlock continues at the scroll and declassify steps; otherwise the
		// sequence ends and the missions are enabled.
		if (ProgressionManager.Instance.m_WorldUnlockEarned != -1)
		{
			NextSequence(3);
		}
		else if (ProgressionManager.Instance.m_ScrollToComingSoon == true)
		{
			EndSequence();
		}
		else
		{
			EndSequence();
		}
	}

	public void InvokeEnableMissions()
	{
		m_EnableMissions = true;
		m_TimeTillEnable = Time.time;
	}

	public void EnableMissions(bool i_Enable)
	{
		foreach (Panel_MissionSelect panel in m_MissionPanels)
		{
			panel.m_AllowClicks = i_Enable;
		}

		// BackOnClick reads this state to tell whether input is locked.
		m_BackButton.SetControlState(i_Enable == true ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
		m_ScrollList.controlIsEnabled = i_Enable;
	}

	#region // UI Control

	public void Button_Back_OnClick()
	{
		ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MainMenuScreen);
		PlayButtonSfx();
	}

	public void BackOnClick()
	{
		// A disabled back button means the screen is locked, so hardware back is ignored;
		// m_BackPressed is cleared either way.
		if (m_BackButton.controlState != UIButton.CONTROL_STATE.DISABLED)
		{
			Button_Back_OnClick();
		}

		m_BackPressed = false;
	}

	#endregion

	#endregion
} // class: MissionsScreen
