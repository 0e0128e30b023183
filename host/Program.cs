// The start: does Unity's part of starting the game.
// Usage: Host [--data DIR] [KEY|Handler ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main(string[] args)
	{
		int first = 0;
		string data = Path.Combine(AppContext.BaseDirectory, "data");
		if (args.Length > 1 && args[0] == "--data")
		{
			data = args[1];
			first = 2;
		}
		Directory.CreateDirectory(data);
		Engine.SetDataPath(data);

		Application.LoadLevel("ApplicationManager");
		Engine.Run(1f);
		Print("start");

		for (int i = first; i < args.Length; i++)
		{
			KeyCode key;
			if (Enum.TryParse(args[i], out key))
			{
				Engine.PressKey(key);
			}
			else
			{
				Tap(args[i]);
			}
			Engine.Run(1f);
			Print(args[i]);
		}

		Console.WriteLine("== recorded");
		Console.WriteLine("urls opened: " + string.Join(", ", Engine.OpenedUrls) + (Engine.QuitRequested ? " (quit requested)" : ""));
		Console.WriteLine("sounds posted: " + string.Join(", ", Fabric.EventManager.Played));
		Console.WriteLine("muted: " + string.Join(", ", Fabric.EventManager.Muted));
		Console.WriteLine("ads: " + string.Join(", ", AndroidJavaObject.AdCalls));
		Console.WriteLine("server requests: " + string.Join(", ", ServerRequestManager.Sent));
		LocalNotificationManager.Notification note = LocalNotificationManager.Pending;
		Console.WriteLine("notification: " + (note == null ? "" : note.time + " \"" + note.text + "\""));
		Console.WriteLine("game services: " + string.Join(", ", GooglePlayGameServicesManager.Calls));
	}

	// The public handlers of the top popup alone while a popup is up (PopupManager leaves only its collision camera),
	// else of the current screen and the active objects under it, as a wired button would: never a manager's method,
	// so no start passes the purchase check.
	public static void Tap(string handler)
	{
		List<MonoBehaviour> targets = new List<MonoBehaviour>();
		BasePopup popup = TopPopup();
		UIScreen screen = Object.FindObjectOfType(typeof(UIScreen)) as UIScreen;
		if (popup != null)
		{
			targets.Add(popup);
		}
		else if (screen != null)
		{
			targets.AddRange(screen.GetComponentsInChildren<MonoBehaviour>());
		}

		foreach (MonoBehaviour target in targets)
		{
			MethodInfo method = target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (method != null)
			{
				try
				{
					method.Invoke(target, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				return;
			}
		}
		Console.WriteLine("no handler named " + handler);
	}

	static BasePopup TopPopup()
	{
		List<BasePopup> popups = PopupManager.Instance == null ? null : PopupManager.Instance.m_ListPopup;
		return popups == null || popups.Count == 0 ? null : popups[popups.Count - 1];
	}

	// What a player would see: the scene, the screen and the popups from bottom to top, with their texts.
	static void Print(string step)
	{
		Console.WriteLine("== " + step);
		Console.WriteLine("scene: " + Application.loadedLevelName);
		UIScreen screen = Object.FindObjectOfType(typeof(UIScreen)) as UIScreen;
		Console.WriteLine("screen: " + (screen == null ? "-" : screen.GetType().Name + Texts(screen)));
		if (PopupManager.Instance != null)
		{
			foreach (BasePopup popup in PopupManager.Instance.m_ListPopup)
			{
				Console.WriteLine("popup: " + popup.name + Texts(popup));
			}
		}
	}

	static string Texts(Component owner)
	{
		IEnumerable<string> texts = owner.GetComponentsInChildren<SpriteText>()
			.Where(t => t.gameObject.activeInHierarchy && !t.IsHidden() && !string.IsNullOrEmpty(t.Text))
			.Select(t => " " + t.name + "=\"" + t.Text + "\"");
		return string.Concat(texts);
	}
}
