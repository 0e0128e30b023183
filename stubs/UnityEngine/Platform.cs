// Stand-in for Unity's engine (UnityEngine): Time, Screen, Input, Touch, SystemInfo, Debug and their
// enums. Time and input change only through the frame loop (Engine.cs); nothing here reads the machine's clock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.s_Time; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = Engine.DefaultStep;
		public static float realtimeSinceStartup { get { return (float)Engine.s_RealTime; } }
		public static float timeScale { get; set; } = 1f;
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
		}
		public int fingerId { get; }
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		internal static bool e_MouseHeld, e_MouseWasHeld, e_MouseDown, e_MouseUp;
		internal static Touch[] e_Touches = new Touch[0];
		internal static readonly HashSet<KeyCode> e_KeysPressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static int touchCount { get { return e_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])e_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return e_Touches[index]; }
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 read false here in all three mouse queries,
		/// while Unity reports them too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && e_MouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && e_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && e_MouseUp; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		/// <summary>
		/// Gives 0 for every name, unlike Unity, which reads the named axis and throws for one that
		/// is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }

		internal static void BeginFrame()
		{
			e_MouseDown = e_MouseHeld && !e_MouseWasHeld;
			e_MouseUp = !e_MouseHeld && e_MouseWasHeld;
			e_MouseWasHeld = e_MouseHeld;
			s_KeysDown.UnionWith(e_KeysPressed);
			e_KeysPressed.Clear();
		}

		internal static void EndFrame() { s_KeysDown.Clear(); }

		internal static void Clear()
		{
			e_MouseHeld = e_MouseWasHeld = e_MouseDown = e_MouseUp = false;
			e_Touches = new Touch[0];
			e_KeysPressed.Clear();
			s_KeysDown.Clear();
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
	}

	public static class Debug
	{
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}
}
