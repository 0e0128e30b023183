// Part of the service stand-ins (server, game services, billing): runs their answers on a later frame, as the
// services answer asynchronously. A runner object kept across scenes calls them in its Update.
using System.Collections.Generic;
using UnityEngine;

internal class LaterFrame : MonoBehaviour
{
	static LaterFrame s_Runner;
	static readonly List<KeyValuePair<float, System.Action>> s_Queue = new List<KeyValuePair<float, System.Action>>();

	static LaterFrame()
	{
		Engine.Resetting += delegate { s_Queue.Clear(); s_Runner = null; };
	}

	// The action runs in the first frame that begins after this call (real time, so a paused game still gets it).
	public static void Run(System.Action action)
	{
		if (s_Runner == null)
		{
			GameObject go = new GameObject("LaterFrame");
			DontDestroyOnLoad(go);
			s_Runner = go.AddComponent<LaterFrame>();
		}
		s_Queue.Add(new KeyValuePair<float, System.Action>(Time.realtimeSinceStartup, action));
	}

	void Update()
	{
		while (s_Queue.Count > 0 && s_Queue[0].Key < Time.realtimeSinceStartup)
		{
			System.Action action = s_Queue[0].Value;
			s_Queue.RemoveAt(0);
			action();
		}
	}
}
