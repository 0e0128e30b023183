/*
 * Keeps a freeze gauge between zero and m_MaxFreeze that drains by a set amount each ReloadTime
 * period, and freezes the player while the gauge is full. The countdown is held as the pair
 * m_TimeFrozen and m_TimeUnfrozen, and equal values mean no countdown is running. Update drains
 * the gauge when the deadline passes. LateUpdate compares the gauge with last frame's value to
 * switch the player's frozen state, show popups, refresh the display and save. Init catches up the
 * time spent away after a load or a regained focus, and SaveGame and LoadGame persist the gauge
 * and the countdown start through the profile registered in Start.
 */
using UnityEngine;
using System;
using System.IO;
using RenvoTec;

/// <summary>
/// Class that handles freezing, unfreezing, and timed data
/// </summary>
public class FreezeManager : BaseManager
{
    // Handles freeze timer
    private bool m_TimeStopped = false;
    /// <summary>
    /// Set by RemoveAllFreeze. LateUpdate plays the player's unfreeze effect and clears the flag
    /// once a player exists.
    /// </summary>
    private bool m_UnfreezeUsed = false;

    // Timer stuff
    private bool m_Initialized = false;
    /// <summary>
    /// Gauge value, kept within 0 to m_MaxFreeze by AddFreeze and RemoveFreeze. The player is
    /// frozen only when it equals m_MaxFreeze.
    /// </summary>
    private float m_CurrentFreeze = 0.0f;
    /// <summary>
    /// Gauge value seen at the end of the last LateUpdate, used to detect a change and which way it
    /// went.
    /// </summary>
    private float m_PreviousFreeze = 0.0f;
    private long m_TimeFrozenLong = 0;
    private long m_TimeUnfrozenLong = 0;
    /// <summary>
    /// Start of the current countdown period. It is the only timestamp saved; Init rebuilds
    /// m_TimeUnfrozen from it.
    /// </summary>
    private DateTime m_TimeFrozen;
    private DateTime m_TimeUnfrozen;

    // Variables
    public float m_MaxFreeze = 100.0f;
    public float m_HoursBeforeUnfreeze = 1.5f;
    public float m_QuantityToUnfreeze = 10.0f;
    public float m_QuantityToUnfreezeFromZero = 10.0f;

    // Singleton instance
    private static FreezeManager m_Instance = null;

    // Callbacks
    private event Callback m_UpdateFreezeDisplay;

    public event Callback UpdateFreezeDisplay
    {
        add { m_UpdateFreezeDisplay += value; }
        remove { m_UpdateFreezeDisplay -= value; }
    }

    #region Singleton
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_Instance == this)
            m_Instance = null;
    }

    protected override void Awake()
    {
        base.Awake();
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else
        {
            Destroy(this);
        }
        ResetData();
    }

    static public FreezeManager Instance
    {
        get { return m_Instance; }
    }
    #endregion

    void Start()
    {
        Register();
    }

    void OnApplicationFocus(bool i_Focus)
    {
        if (i_Focus == true)
        {
            LocalNotificationManager.Instance.RemoveNotification();
        }
        else if (m_CurrentFreeze == m_MaxFreeze)
        {
            // Only a full gauge schedules a notification, and it is set for the current countdown
            // deadline.
            LocalNotificationManager.Instance.PushNotification(m_TimeUnfrozen, "You have been unfrozen!", "Play!", 4321);
        }

        // Init runs on a focus gain only while m_Initialized is clear, and every other call clears
        // it, so losing focus makes the next gain catch up the time spent away.
        if (i_Focus == true && !m_Initialized)
        {
            Init();
        }
        else
        {
            m_Initialized = false;
        }
    }
    void OnApplicationPause(bool i_Pause)
    {
    }

    void Update()
    {
        // Time's up apparently. Update freeze accordingly
        if (m_TimeFrozen != m_TimeUnfrozen)
        {
            TimeSpan l_Span = m_TimeUnfrozen - DateTime.Now;
            if (l_Span.Ticks <= 0)
            {
                // A full gauge drains by ReloadEmpty on this step; any other gauge drains by
                // ReloadValue.
                if (m_CurrentFreeze != m_MaxFreeze)
                {
                    RemoveFreeze(ApplicationManager.Instance.ReloadValue);
                }
                else
                {
                    RemoveFreeze(ApplicationManager.Instance.ReloadEmpty);
                }

                // Start another timer if there is still freeze
                if (m_CurrentFreeze != 0)
                    StartFreezeTimer();
                else
                    StopFreezeTimer();
            }
        }
    }

    void LateUpdate()
    {
        // Start frozen timer if haven't when unfrozen
        if (m_TimeStopped)
        {
            // Restarting every frame keeps the deadline one ReloadTime away, so the gauge does not
            // drain while time is stopped.
            StartFreezeTimer();
        }

        // Update display 
        if (m_PreviousFreeze != m_CurrentFreeze)
        {
            // Update player nodes
            if (m_CurrentFreeze == m_MaxFreeze)
            {
                if (RefManager.Instance && RefManager.Instance.Player)
                {
                    RefManager.Instance.Player.SetFrozenState(true);
                }

                bool l_freezeTrigger = TutorialManager.Instance.TriggerReached(TutorialManager.TutorialElement.Trigger.BobFrozen, 2.0f);
                // When the tutorial trigger is not reached, the frozen tutorial popup is shown the
                // first time. After that, the freeze popup appears two seconds later, but only if
                // more than five seconds of the countdown remain.
                if (!l_freezeTrigger)
                {
                    if (!ProgressionManager.Instance.IsTutoFrozenDone())
                    {
                        PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.TutorialPopup);
                        TutorialPopup l_Popup = PopupManager.Instance.m_CurrentPopup as TutorialPopup;
                        if (l_Popup != null)
                            l_Popup.Init("ID_Tuto_Popup_PlayFrozen", string.Empty, Callback_TutoDone, TutorialPopup.TutorialType.Normal);
                    }
                    else if ((m_TimeUnfrozen - DateTime.Now).TotalSeconds > 5)
                    {
                        Invoke("ShowFreezePopup", 2.0f);
                    }
                }

                // Notify frozen
                QuantityBasedStruct l_ObjectiveStruct = new QuantityBasedStruct(AchievementConfig.ITEM.GET_PARALYZED,1000,0);
                AchievementManager.Instance.Notify(AchievementConfig.TYPE.QUANTITY_BASED, AchievementConfig.GROUP.NONE, l_ObjectiveStruct);
            }

            // Runs only when the gauge drops from full. An open ConfirmUnfreezePopup is closed
            // only when the gauge did not drop all the way to zero.
            if (m_PreviousFreeze == m_MaxFreeze && m_CurrentFreeze < m_MaxFreeze)
            {
                if (RefManager.Instance && RefManager.Instance.Player)
                {
                    RefManager.Instance.Player.SetFrozenState(false);
                    RefManager.Instance.Player.UnfreezeGunFX();

                    // Close unfrozen popup if need be
                    if (m_CurrentFreeze != 0.0f)
                    {
                        if (PopupManager.Instance.m_CurrentPopup is ConfirmUnfreezePopup)
                        {
                            (PopupManager.Instance.m_CurrentPopup as ConfirmUnfreezePopup).ClosePopup();
                        }
                    }
                }
            }

            // In the case that something occurs and player should not be frozen (reenter app, etc)
            if (m_CurrentFreeze < m_MaxFreeze)
            {
                if (RefManager.Instance && RefManager.Instance.Player && RefManager.Instance.Player.m_Frozen)
                {
                    RefManager.Instance.Player.SetFrozenState(false);
                    RefManager.Instance.Player.UnfreezeGunFX();
                }
            }

            // Nonfrozen to player
            if (m_PreviousFreeze == 0.0f)
            {
                // A gauge rising from zero starts a fresh countdown. One falling to zero stops it
                // by making both timestamps equal.
                StartFreezeTimer();
            }

            if (m_CurrentFreeze == 0.0f)
            {
                m_TimeFrozen = DateTime.Now;
                m_TimeUnfrozen = DateTime.Now;
            }

            // Update UI
            if (m_UpdateFreezeDisplay != null)
            {
                m_UpdateFreezeDisplay();
            }

            // Save
            ProfileManager.Instance.SaveAllFiles();
        }

        // If no player exists yet, the flag stays set, so the effect plays in the first frame that
        // has one.
        if (m_UnfreezeUsed)
        {
            if (RefManager.Instance && RefManager.Instance.Player)
            {
                RefManager.Instance.Player.UnfreezeGunFX();
                m_UnfreezeUsed = false;
            }
        }
        // Stored last, so the comparisons above see each change on exactly one frame.
        m_PreviousFreeze = m_CurrentFreeze;
    }

    public void Callback_TutoDone()
    {
        // Same five-second check as in LateUpdate, so the freeze popup is not shown when the
        // countdown is about to end.
        if ((m_TimeUnfrozen - DateTime.Now).TotalSeconds > 5)
        {
            Invoke("ShowFreezePopup", 2.0f);
        }
        ProgressionManager.Instance.SetTutoFrozenDone();
    }

    // Profile Management
    public void Register()
    {
        ProfileManager.Instance.Register(
            new RegisteredGameData(
                ProfileManager.ManagerId.Freeze,
                LoadGame,
                SaveGame,
                ResetData
            ), ProfileManager.GlobalFiles.GlobalFile
        );
    }
    public void UnRegister()
    {
        ProfileManager.Instance.Unregister(
            ProfileManager.ManagerId.Freeze,
            ProfileManager.GlobalFiles.GlobalFile
        );
    }
    public void ResetData()
    {
        m_TimeFrozen = DateTime.Now;
        m_TimeUnfrozen = m_TimeFrozen;
    }
    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        // Offset the freeze count before saving to mark the new save format,
        // then remove the offset after saving
        m_CurrentFreeze += 500;

        // The offset is removed right after writing, so the gauge in memory never keeps it. For
        // example, a gauge of 80 is written as 580.
        m_TimeFrozenLong = m_TimeFrozen.ToBinary();
        DravatroSerializer<float>.Write(ao_OutputStream, m_CurrentFreeze);
        DravatroSerializer<long>.Write(ao_OutputStream, m_TimeFrozenLong);

        m_CurrentFreeze -= 500;
    }
    public void LoadGame(BinaryReader ao_InputStream)
    {
        DravatroSerializer<float>.Read(ao_InputStream, ref m_CurrentFreeze);
        DravatroSerializer<long>.Read(ao_InputStream, ref m_TimeFrozenLong);

        // A value above 400 is taken as the offset format, so 580 is read back as 80. With the
        // default m_MaxFreeze of 100, a gauge written without the offset stays below 400 and is
        // taken as the old format.
        m_TimeFrozen = DateTime.FromBinary(m_TimeFrozenLong);

        // There many be instances where a user switches between old and new versions multiple time,
        // if so then this will still continue to work properly irrespective of the previous states
        if (m_CurrentFreeze > 400)
        {
            // We know (for the most part) that this save is the new system
            m_CurrentFreeze -= 500; // Remove freeze, just in case user went from new to old to new version

            ProfileManager.s_OldSaveGame = false;
        }
        else
        {
            // We know this save is the old system
            ProfileManager.s_OldSaveGame = true;
        }

        // Init turns the loaded countdown start into the drain owed for the time since the save.
        Init();
    }

    // Manage time
    private void Init()
    {
        // Remove any notification (as a fallback)
        LocalNotificationManager.Instance.RemoveNotification();

        // l_Hours counts whole ReloadTime periods since m_TimeFrozen, truncated toward zero.
        TimeSpan l_Diff = DateTime.Now - m_TimeFrozen;

        // Time till unfrozen is a positive number greater than zero
        int l_Hours = (int)(l_Diff.TotalSeconds / ApplicationManager.Instance.ReloadTime);
        bool b_AddOneMoreReload = m_CurrentFreeze == m_MaxFreeze;
        bool l_AddedOne = false;


        // A full gauge spends its first elapsed period on ReloadEmpty, and the rest drain by
        // ReloadValue each. For example, with a ReloadTime of 3600 and 8000 seconds away, l_Hours
        // is 2: one ReloadEmpty and one ReloadValue are removed, m_TimeFrozen moves forward 7200
        // seconds to 800 seconds ago, and the new deadline is 2800 seconds away.
        if (m_CurrentFreeze == m_MaxFreeze)
        {
            if (l_Hours > 0)
            {
                RemoveFreeze(ApplicationManager.Instance.ReloadEmpty);
                l_AddedOne = true;
                l_Hours--;
            }
        }

        RemoveFreeze(ApplicationManager.Instance.ReloadValue * l_Hours);
        // Starting from full makes LateUpdate see a drop from m_MaxFreeze and unfreeze the player.
        // Otherwise the current value is taken, so no change is reported.
        m_PreviousFreeze = b_AddOneMoreReload ? m_MaxFreeze : m_CurrentFreeze;


        m_Initialized = true;
        if (m_CurrentFreeze != 0.0f)
        {
            // Moving the start forward by only the consumed periods keeps the part of a period
            // already waited.
            m_TimeFrozen = m_TimeFrozen.AddSeconds((l_Hours + (l_AddedOne ? 1 : 0)) * ApplicationManager.Instance.ReloadTime);
            m_TimeUnfrozen = m_TimeFrozen.AddSeconds(ApplicationManager.Instance.ReloadTime);

        }

        // Update timer
        if (m_CurrentFreeze == 0)
        {
            StopFreezeTimer();
        }

        // Update UI
        if (m_UpdateFreezeDisplay != null)
        {
            m_UpdateFreezeDisplay();
        }
    }

    private void StartFreezeTimer()
    {
        m_TimeFrozen = DateTime.Now;
        m_TimeUnfrozen = m_TimeFrozen.AddSeconds(ApplicationManager.Instance.ReloadTime);
    }

    private void StopFreezeTimer()
    {
        m_TimeFrozen = DateTime.Now;
        m_TimeUnfrozen = m_TimeFrozen;
    }

    void ShowFreezePopup()
    {
        if (RefManager.Instance)
        {
            PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.FreezedPopup);
        }
    }

    // Get Timer
    public string GetTimeRemaining(bool i_NoHours = false)
    {
        TimeSpan l_Span;

        if (m_TimeFrozen == m_TimeUnfrozen)
        {
            l_Span = TimeSpan.Zero;
        }
        else
        {
            l_Span = m_TimeUnfrozen - DateTime.Now;

            if (l_Span.Ticks < 0)
            {
                l_Span = TimeSpan.Zero;
            }
        }

        // The span is formatted as a time of day. For example, 90 seconds left gives 00:01:30, or
        // 01:30 with i_NoHours, which drops the hours.
        if (i_NoHours)
            return (new DateTime(l_Span.Ticks)).ToString("mm:ss");
        else
            return (new DateTime(l_Span.Ticks)).ToString("HH:mm:ss");

    }

    // Remove/Add Freeze
    public void AddFreeze(float i_Freeze)
    {
        // The display callback fires here at once, and LateUpdate reacts to the change on its next
        // pass. For example, 95 plus 10 with a max of 100 gives 100.
        m_CurrentFreeze = Mathf.Clamp(m_CurrentFreeze + i_Freeze, 0, m_MaxFreeze);

        // Update UI
        if (m_UpdateFreezeDisplay != null)
        {
            m_UpdateFreezeDisplay();
        }
    }
    public void RemoveFreeze(float i_Freeze)
    {
        m_CurrentFreeze = Mathf.Clamp(m_CurrentFreeze - i_Freeze, 0, m_MaxFreeze);

        // Update UI
        if (m_UpdateFreezeDisplay != null)
        {
            m_UpdateFreezeDisplay();
        }
    }
    public void RemoveAllFreeze()
    {
        RemoveFreeze(m_MaxFreeze);
        // Inside a level, the gun effect is queued for LateUpdate and any Coverton on screen is
        // removed.
        if (RefManager.Instance)
        {
            m_UnfreezeUsed = true;

            // If Coverton is onscreen
            if (RefManager.Instance.Coverton)
            {
                RefManager.Instance.Coverton.DestroyCoverton();
            }
        }
    }

    // Time Freezing
    public void StopTime()
    {
        m_TimeStopped = true;
    }
    public void ResumeTime()
    {
        m_TimeStopped = false;
    }

    // Getters
    public float FreezeRatio
    {
        // Ranges from 0 to 1. For example, a gauge of 50 with the default max of 100 gives 0.5.
        get { return m_CurrentFreeze / m_MaxFreeze; }
    }

}
