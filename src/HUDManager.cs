using System;
using System.Collections.Generic;
using UnityEngine;

/*! \brief : Manager for HUD of the game, used all time
 *  
 */
public class HUDManager : BaseManager 
{
	void Start()
	{
		m_OnScreenMessage.Hide(true);
		m_TitleMasterKeys.Text = LocalizationManager.Instance.GetString("ID_HUD_MasterKey");
		m_LinkText.Text = LocalizationManager.Instance.GetString("ID_LinkSuccess");
		m_CockroachText.Text = LocalizationManager.Instance.GetString("ID_CockroachSuccess");
		m_GeneralText.Text = LocalizationManager.Instance.GetString("ID_Unpause_Text");
		m_CancelMasterKey.SetActive(false);
		foreach(DoorManager.DoorType dt in DoorManager.Instance.DoorTypesInLevel())
		{
			// The prefab array is indexed by the door type's enum value, so its order must match
			// DoorManager.DoorType and it needs an entry for every type a level can contain.
			m_MasterKeys.Add((GameObject.Instantiate(m_MasterKeyPrefabs[(int)dt]) as GameObject).GetComponent<CollectableKey>());
			m_MasterKeys[m_MasterKeys.Count-1].mTransform.parent = m_MasterKeyBar.transform;
			// Colliders are switched off on the copies placed in the bar.
			m_MasterKeys[m_MasterKeys.Count-1].collider.enabled = false;
		}
		m_MasterKeyBar.gameObject.transform.localPosition = Vector3.zero;
	}
	
	//! Called when we are destroying the object
    protected override void OnDestroy()
	{
		base.OnDestroy();
		// Clears the singleton so that Instance returns null after this HUD is destroyed.
		m_Instance = null;
		m_ButtonPause = null;
		m_BGBtnSwitch = null;
		m_ButtonSwitch = null;
		m_GelatineCount = null;
		m_PiecesCount = null;
	}
	
	protected override void Awake()
	{
		base.Awake();
		// Set in Awake so that other objects' Start methods can already reach Instance.
		m_Instance=this;
		EnabledRenderer(m_LinkRenderer, false);
		EnabledRenderer(m_CockroachRenderer, false);
		EnabledRenderer(m_GeneralRenderer, false);
		// Playing at speed -100 from time 1 snaps the bar animation back to its start pose almost
		// at once, so the master key bar begins hidden without a visible slide.
		m_MasterKeyBar["animMasterKeyBar"].speed = -100f;
		m_MasterKeyBar["animMasterKeyBar"].time = 1f;
		m_MasterKeyBar.Play();
	}
	
	//! Update
	void Update()
	{
		// Update jelly count and pieces count
		m_GelatineCount.Text = LocalizationManager.Instance.GetString("ID_HUD_Count").Replace("{0}", LevelManager.Instance.GelatinesAbsorbed.ToString()).Replace("{1}",LevelManager.Instance.MaxGelatines.ToString());
		m_PiecesCount.Text = LocalizationManager.Instance.GetString("ID_HUD_Count").Replace("{0}", LevelManager.Instance.PiecesAbsorbed.ToString()).Replace("{1}",LevelManager.Instance.MaxPieces.ToString());
	
		// Update timer
		if(m_Timer)
		{
			// Uses real time, which Time.timeScale does not affect. Counts 3, 2, 1: after 1.4 s
			// the text shows 2, and at 3 s or more it ends.
			int t = 3 - (int)(Time.realtimeSinceStartup - m_TimerBegin);
			m_StartTimer.Text = t.ToString();
			if(Input.touchCount>0)
			{
				// A new touch skips the rest of the countdown.
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					t = 0;
				}
			}
			if(t <= 0)
			{
				// Passing true runs the callback given to StartTimer.
				RemoveGeneral(true);
				m_Timer = false;
			}
		}
		if(m_TempTimer != null)
		{
			m_TempTimer.Text = FloatTimeToString(LevelManager.Instance.GetTimePlay());
		}
		// Link and Dr Cockroach never play together; a queued one starts in the first frame after
		// the other's animation stops.
		if(m_LinkWaitForCockroach && !m_CockroachSprite.animation.isPlaying)
		{
			m_LinkWaitForCockroach = false;
			AddLink();
		}
		if(m_CockroachWaitForLink && !m_LinkSprite.animation.isPlaying)
		{
			m_CockroachWaitForLink = false;
			AddCockroach();
		}
	}
	
	//! Init the Gui
	//! \fn: Init
	public void Init()
	{
		ActivateSwitch( m_ShowSwitchButton );
	}
	
	//! Show missing character, Dr Cockroach
	//! \fn: ShowDrCockroach
	public void ShowDrCockroach()
	{
		if(m_LinkSprite.animation.isPlaying)
		{
			// This is a flag, not a count, so repeated calls while Link plays queue only one
			// appearance.
			m_CockroachWaitForLink = true;
		}
		else
		{
			AddCockroach();
		}
	}
	
	//! Show missing character, Missing Link
	//! \fn: ShowMissingLink
	public void ShowMissingLink()
	{
		if(m_CockroachSprite.animation.isPlaying)
		{
			m_LinkWaitForCockroach = true;
		}
		else
		{
			AddLink();
		}
	}
	
	public void ShowGeneral()
	{
		if(m_LinkSprite.animation.isPlaying)
		{
			EnabledRenderer(m_LinkRenderer, false);
		}
		if(m_CockroachSprite.animation.isPlaying)
		{
			EnabledRenderer(m_CockroachRenderer, false);
		}
		// Restores normal speed, since RemoveGeneral leaves the states at speed 10.
		foreach(AnimationState ast in m_GeneralSprite.animation)
		{
			ast.speed = 1.0f;
		}
		m_GeneralAnimating = true;
		EnabledRenderer(m_GeneralRenderer, true);
		m_GeneralSprite.animation.Play();
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_char_popin);
		// Plays the popout sound 2.5 s later unless RemoveGeneral(false) cancels it first.
		Invoke("CharacterRemoved", 2.5f);
	}
	
	//! Add Dr. Cockroach in the game GUI
	//! \fn: AddCockroach
	private void AddCockroach()
	{
		EnabledRenderer(m_CockroachRenderer, true);
		m_CockroachSprite.animation.Play();
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_dr_cock_popin);
		// Invoke calls the parameterless overload by name, so renaming these methods breaks the
		// delayed removal.
		Invoke("RemoveCockroach", 2.5f);
	}
	
	//! Add Link in the game GUI
	//! \fn: AddLink
	private void AddLink()
	{
		EnabledRenderer(m_LinkRenderer, true);
		m_LinkSprite.animation.Play();
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_char_popin);
		Invoke("RemoveLink", 2.5f);
	}
	
	//! Remove Dr. Cockroach from the game GUI
	//! \fn: RemoveCockroach
	private void RemoveCockroach()
	{
		RemoveCockroach(true);
	}
	
	//! Remove Dr. Cockroach from the game GUI
	//! \fn: RemoveCockroach
	//! \param i_PlaySound :  Should we make a sound
	private void RemoveCockroach(bool i_PlaySound)
	{
		// Cancels a pending timed removal so that an early removal is not followed by a second one
		// and a second popout sound.
		CancelInvoke("RemoveCockroach");
		EnabledRenderer(m_CockroachRenderer, false);
		if(i_PlaySound)
		{
			CharacterRemoved();
		}
	}
	
	//! Remove Link from the game GUI
	//! \fn: RemoveLink
	private void RemoveLink()
	{
		RemoveLink(true);
	}
	
	//! Remove Link from the game GUI
	//! \fn: RemoveLink
	//! \param i_PlaySound :  Should we make a sound
	private void RemoveLink(bool i_PlaySound)
	{
		CancelInvoke("RemoveLink");
		EnabledRenderer(m_LinkRenderer, false);
		if(i_PlaySound)
		{
			CharacterRemoved();
		}
	}
	
	//! Remove General
	//! \fn: RemoveGeneral
	//! \param i_PlaySound :  Should we make a sound
	public void RemoveGeneral(bool i_PlaySound)
	{
		foreach(AnimationState ast in m_GeneralSprite.animation)
		{
			ast.speed = 10f;
		}
		m_GeneralAnimating = false;
		EnabledRenderer(m_GeneralRenderer, false);
		if(i_PlaySound)
		{
			if(m_TimerCallback != null)
				m_TimerCallback();
		}
		else
		{
			// Only the silent path cancels the pending popout sound; with true, the sound still
			// plays when its delay runs out.
			CancelInvoke("CharacterRemoved");
		}
	}
	
	//! Play Character Popout sound effect
	//! \fn: CharacterRemoved
	private void CharacterRemoved()
	{
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_char_popout);
	}
	
	//! Update the GUI for collecting trashes
	//! \fn: TrashCollected
	public void TrashCollected()
	{
		m_PiecesAnim.Stop();
		// Stop before Play restarts the animation from its start even if it is already running.
		m_PiecesAnim.Play();
	}
	
	//! Update the gui for collecting jelly
	//! \fn: JellyCollected
	public void JellyCollected()
	{
		m_GelatineAnim.Stop();
		m_GelatineAnim.Play();
	}
	
	//! Start a timer for invoking any function
	//! \fn: StartTimer
	public void StartTimer(Callback i_Callback)
	{
		m_Timer = true;
		m_TimerBegin = Time.realtimeSinceStartup;
		m_TimerCallback = i_Callback;
		ShowGeneral();
	}
	
	//! Enable buttons: Pause and Switch
	//! \fn: EnableButtons
	//! \param i_Enable : True to enable
	public void EnableButtons(bool i_Enable)
	{
		m_ButtonPause.controlIsEnabled = i_Enable;
		m_ButtonSwitch.controlIsEnabled = i_Enable;
	}
	
	//! Enable or disable the pause button
	//! \fn: EnablePause
	//! \param i_Enable : True to enable
	public void EnablePause(bool i_Enable)
	{
		m_ButtonPause.controlIsEnabled = i_Enable;
	}
	
	//! Is pause enabled
	//! \fn: IsPausedEnabled
	public bool IsPausedEnabled()
	{
		return m_ButtonPause.controlIsEnabled;
	}
	
	//! Display or not the whole HUD
	//! \fn: Display
	//! \param i_Display : True to display
	public void Display(bool i_Display)
	{
		if(i_Display)
		{
			AbstractPopup.SetLayerRecursively(m_Content, LayerMask.NameToLayer(ApplicationConfig.LAYER.Hud.ToString()));
		}
		else
		{
			// Moving the content to the NoCamera layer hides it without deactivating it. The
			// characters are then cleared silently.
			AbstractPopup.SetLayerRecursively(m_Content, LayerMask.NameToLayer(ApplicationConfig.LAYER.NoCamera.ToString()));
			RemoveCockroach(false);
			RemoveLink(false);
			RemoveGeneral(false);
		}
	}
	
	//! Activate or Deactivate the left panel with the switch
	//! \fn: ActivateSwitch
	//! \param i_Activate : Should be Activated or not
	public void ActivateSwitch(bool i_Activate)
	{
		m_VisualLeft.SetActive(i_Activate);
		m_BGBtnSwitch.enabled = i_Activate;
	}
	
	//! Show a message with information on the screen (for instructions and hints)
	//! \fn: ShowMessage
	//! \param i_Message : Message to show
	public void ShowMessage(string i_Message)
	{
		m_OnScreenMessage.Hide(false);
		m_OnScreenMessage.Text = i_Message;
	}
	
	//! Hide the message displayed on screen
	//! \fn: RemoveMessage
	public void RemoveMessage()
	{
		m_OnScreenMessage.Hide(true);
	}
	
	//! Highlight the switch button and show the tutorial arrows
	//! \fn: HighlightTurbine
	//! \param i_Highlight : True to highlight, false to hide it
	public void HighlightTurbine(bool i_Highlight)
	{
		if(i_Highlight)
		{
			CancelInvoke("RemoveHighlightTurbine");
			m_ButtonSwitch.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
			m_TutorialArrows.SetActive(true);
		}
		else
		{
			// Only removal is delayed, by 1 s; highlighting happens at once.
			Invoke("RemoveHighlightTurbine", 1.0f);
		}
	}
	
	//! Remove the highlight of the switch button and hide the tutorial arrows
	//! \fn: RemoveHighlightTurbine
	private void RemoveHighlightTurbine()
	{
		m_ButtonSwitch.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		m_TutorialArrows.SetActive(false);
	}
	
	public bool HasMasterKeyBar()
	{
		return m_MasterKeyBarInScreen;
	}
	//! Show the master key bar
	public void ShowMasterKeyBar()
	{
		int iterator = 0;
		m_TypesShown = DoorManager.Instance.DoorTypesInLevel();
		for(int i=0; i<m_MasterKeys.Count; i++)
		{
			if(m_TypesShown.Contains(m_MasterKeys[i].m_TypeToOpen))
			{
				// The layout depends on whether the count is odd or even. With 3 types, odd slots
				// 0, 1 and 2 are used. Each position array needs at least as many entries as there
				// are shown types, and at least one.
				if(m_TypesShown.Count%2 == 0)
				{
					m_MasterKeys[i].mTransform.position = m_EvenNumKeysPositions[iterator].position;
				}
				else
				{
					m_MasterKeys[i].mTransform.position = m_OddNumKeysPositions[iterator].position;
				}
				iterator++;
			}
			else
			{
				// Keys for types not in the list are parked at y = -5.
				m_MasterKeys[i].mTransform.position = new Vector3(0.0f, -5.0f, 0.0f);
			}
		}
		m_MasterKeyBarInScreen = true;
		m_CancelMasterKey.SetActive(true);
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_panel_up);
		m_MasterKeyBar["animMasterKeyBar"].speed = 1f;
		m_MasterKeyBar["animMasterKeyBar"].time = 0f;
		m_MasterKeyBar.Play();
		m_EvenNumKeysPositions[0].parent.gameObject.SetActive(m_TypesShown.Count%2 == 0);
		m_OddNumKeysPositions[0].parent.gameObject.SetActive(m_TypesShown.Count%2 == 1);
	}
	
	public void MasterKeyClicked(int i_Key)
	{
		// -1 is the cancel button; it closes the bar without using a key.
		if(i_Key == -1)
		{
			m_CancelMasterKey.SetActive(false);
			LevelManager.Instance.UnpausePhysics();
			m_MasterKeyBarInScreen = false;
			FabricManagerExt.Instance.StopSFX_2D(FabricManagerExt.SoundEvent.bob_UI_panel_up);
			// Played backward from the end, this slides the bar out faster than after a key pick
			// (speed -2).
			m_MasterKeyBar["animMasterKeyBar"].speed = -5f;
			m_MasterKeyBar["animMasterKeyBar"].time = 1f;
			m_MasterKeyBar.Play();
		}
		else if(i_Key < m_TypesShown.Count)
		{
			DoorManager.Instance.OpenDoors(m_TypesShown[i_Key], true, RefManager.Instance.Player.m_Transform.position, true);
			m_CancelMasterKey.SetActive(false);
			ProgressionManager.Instance.UseMasterKey();
			LevelManager.Instance.UnpausePhysics();
			m_MasterKeyBarInScreen = false;
			FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_master_card);
			FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_col_key);
			FabricManagerExt.Instance.StopSFX_2D(FabricManagerExt.SoundEvent.bob_UI_panel_up);
			m_MasterKeyBar["animMasterKeyBar"].speed = -2f;
			m_MasterKeyBar["animMasterKeyBar"].time = 1f;
			m_MasterKeyBar.Play();
		}
	}
	
	//! Returns whether the general character is animating
	//! \fn: GeneralAnimating
	//! \return: bool
	public bool GeneralAnimating
	{
		get { return m_GeneralAnimating; }
	}
	
	//! Returns the instance to the class
	//! \fn: Instance
	//! \return: HUDManager
	public static HUDManager Instance
	{
		get { return m_Instance; }
	}
	
	//! Change float time to a string format
	//! \fn: FloatTimeToString
	//! \param i_Time: Time to convert
	//! \return: string
	private string FloatTimeToString(float i_Time)
	{
		// Example: 125.7 s gives 2 min and 5 s, shown as "2:05". Minutes are not capped, so 3700 s
		// shows "61:40".
		Int32 tMinutes = Mathf.FloorToInt(i_Time/60);
		Int32 tSeconds = Mathf.FloorToInt(i_Time-(tMinutes*60));
		
		string tSecondsString = tSeconds.ToString();
		if(tSeconds < 10) tSecondsString = "0" + tSeconds.ToString();
		return tMinutes.ToString() +":"+ tSecondsString;
	}
	
	//! Enabled all renderer of the array
	//! \fn: EnabledRenderer
	//! \param _rs : Array of renderers
	//! \param _enabled : Enable or not all renderer
	private void EnabledRenderer(Renderer[] _rs, bool _enabled)
	{
		foreach(Renderer rs in _rs)
		{
			rs.enabled = _enabled;
		}
	}

    //! Button for pausing the game
    public UIButton m_ButtonPause;
	public UIButton m_ButtonSwitch;
    public Renderer m_BGBtnSwitch;
	public Animation m_GelatineAnim;
	public Animation m_PiecesAnim;
	public SpriteText m_GelatineCount;
	public SpriteText m_PiecesCount;
	public SpriteText m_StartTimer;
	public SpriteText m_OnScreenMessage;	
	public SpriteText m_LinkText;
	public SpriteText m_CockroachText;
	public SpriteText m_GeneralText;
	public GameObject m_LinkSprite;
	public Renderer[] m_LinkRenderer;
	public GameObject m_CockroachSprite;
	public Renderer[] m_CockroachRenderer;
	public GameObject m_GeneralSprite;
	public Renderer[] m_GeneralRenderer;
    public GameObject m_VisualLeft;
	public GameObject m_TutorialArrows;
	public GameObject m_Content;
	public GameObject m_CancelMasterKey;
	public Animation m_MasterKeyBar;
	public Transform[] m_OddNumKeysPositions;
	public Transform[] m_EvenNumKeysPositions;
	public GameObject[] m_MasterKeyPrefabs;
	public SpriteText m_TempTimer;
	public SpriteText m_TitleMasterKeys;
	
	public bool m_ShowSwitchButton = false;
	private List<CollectableKey> m_MasterKeys = new List<CollectableKey>();
	private List<DoorManager.DoorType> m_TypesShown = new List<DoorManager.DoorType>();

    private bool              m_Timer = false;
	
	private bool					m_CockroachWaitForLink = false;
	private bool					m_LinkWaitForCockroach = false;
	private bool					m_MasterKeyBarInScreen = false;
	private bool					m_GeneralAnimating = false;
    private float                   m_PopoutTimer = 0f;
	private float                   m_TimerBegin = 0f;
    private Callback                m_TimerCallback = null;
    
    //! Singleton
    private static HUDManager m_Instance = null;
}
