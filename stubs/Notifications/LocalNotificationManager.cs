// Stand-in for the phone's local notifications: records the one pending notification (Pending), which a new
// push replaces and RemoveNotification clears. Nothing is shown.
using System;
using UnityEngine;

public class LocalNotificationManager
{
	public class Notification
	{
		public DateTime time;
		public string text;
		public string action;
		public int id;
	}

	static readonly LocalNotificationManager s_Instance = new LocalNotificationManager();
	public static Notification Pending;

	static LocalNotificationManager()
	{
		Engine.Resetting += delegate { Pending = null; };
	}

	public static LocalNotificationManager Instance
	{
		get { return s_Instance; }
	}

	public void PushNotification(DateTime time, string text, string action, int id)
	{
		Notification n = new Notification();
		n.time = time;
		n.text = text;
		n.action = action;
		n.id = id;
		Pending = n;
	}

	public void RemoveNotification()
	{
		Pending = null;
	}
}
