using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the push registration token and a queue of received notifications. Registration failure,
/// incoming pushes and the popup callback take no action here.
/// </summary>
public class PushNotifManager : MonoBehaviour
{
	// List of all the different push notification action in the game
	public enum eAction
	{
		None, // No default actions
	}

	// Notification data recovered from the post-processing of the local notification triggered
	public class Notification
	{
		public eAction m_Action;
		public uint m_LevelId;
	}

	// Internal Attribute(s)
    bool m_HasNotifications;
    string m_PushNotifToken;
    List<Notification> m_Notifications;
	bool m_openPopup;
	uint m_nextLevelChallenge = 0;

	// Static Attribute(s)
    static PushNotifManager m_Instance;

    // Accessors
    public static PushNotifManager Instance
    {
        get { return m_Instance; }
    }
    public string PushNotifToken
    {
        get { return m_PushNotifToken; }
		set { m_PushNotifToken = value; }
    }

    #region MONOBEHAVIOUR CALLBACK
    void Awake()
    {
        // The first instance stays in the static until its own OnDestroy sets it back to null.
        if (m_Instance == null)
            m_Instance = this;

        // Allocate the list of notifications to be received
        m_Notifications = new List<Notification>(8);
    }

    void OnDestroy()
    {
        if (m_Instance == this)
            m_Instance = null;
    }

    void Start()
    {

    }
    #endregion

    #region RECEIVERS

	// Called when the push notifications registration succeed
    public void RegistrationSucceed(string i_Data)
    {
        // Every successful registration overwrites the previous token.
        m_PushNotifToken = i_Data;
    }

	// Called when the push notifications registration failed (with a reason)
    public void RegistrationFailed(string i_Data)
    {

    }

	// Called when recevied a push notification
    public void Pushed(string i_Data)
    {

    }
    #endregion

    #region PUBLIC MANAGEMENT FUNCTION

    // Return false if there isn't any more notifications, else return true
    public bool CheckForNotification()
    {
		// Pop the oldest notification
		bool bReturn = false;
		// Returns true when an entry was removed, even if the queue is now empty.
		if (m_Notifications.Count > 0)
		{
			m_Notifications.Remove(m_Notifications[0]);
			bReturn = true;
		}
		return bReturn;
    }

	// Drop the oldest notification
	public void GiveUpAlready()
	{
		CheckForNotification();
	}

	public void CallbackPopup()
	{

	}

    #endregion
}
