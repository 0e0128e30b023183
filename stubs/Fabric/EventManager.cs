// Stand-in for Fabric, the audio middleware (namespace Fabric): EventManager records the events posted, their
// parameters, and which are playing, muted or at which volume. Nothing sounds; a sound plays until it is stopped.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
	public enum EventAction
	{
		PlaySound,
		StopSound,
		SetVolume,
		SetMute
	}

	public class EventManager
	{
		static readonly EventManager s_Instance = new EventManager();

		public static readonly List<string> Played = new List<string>();        // every PlaySound, in order
		public static readonly HashSet<string> Playing = new HashSet<string>();
		public static readonly HashSet<string> Muted = new HashSet<string>();
		public static readonly Dictionary<string, float> Volumes = new Dictionary<string, float>();
		public static readonly Dictionary<string, float> Parameters = new Dictionary<string, float>(); // "event/parameter"

		static EventManager()
		{
			Engine.Resetting += delegate
			{
				Played.Clear();
				Playing.Clear();
				Muted.Clear();
				Volumes.Clear();
				Parameters.Clear();
			};
		}

		public static EventManager Instance
		{
			get { return s_Instance; }
		}

		public bool PostEvent(string eventName, EventAction eventAction, GameObject parentGameObject)
		{
			return PostEvent(eventName, eventAction, null, parentGameObject);
		}

		// SetVolume takes a float parameter, SetMute a bool.
		public bool PostEvent(string eventName, EventAction eventAction, object parameter, GameObject parentGameObject)
		{
			switch (eventAction)
			{
				case EventAction.PlaySound:
					Played.Add(eventName);
					Playing.Add(eventName);
					break;
				case EventAction.StopSound:
					Playing.Remove(eventName);
					break;
				case EventAction.SetVolume:
					Volumes[eventName] = System.Convert.ToSingle(parameter);
					break;
				case EventAction.SetMute:
					if ((bool)parameter)
						Muted.Add(eventName);
					else
						Muted.Remove(eventName);
					break;
			}
			return true;
		}

		public void SetParameter(string eventName, string parameterName, float value, GameObject parentGameObject)
		{
			Parameters[eventName + "/" + parameterName] = value;
		}

		public bool IsEventActive(string eventName, GameObject parentGameObject)
		{
			return Playing.Contains(eventName);
		}
	}
}
