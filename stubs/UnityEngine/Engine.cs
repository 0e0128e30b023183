// Stand-in for Unity's engine (UnityEngine): the frame loop. Not Unity API: the host and the tests drive it
// (Step, Run), set the input and the screen through it and send the application messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each Step imitates one Unity frame: Start for awoken behaviours not yet started, FixedUpdate
	/// and physics in fixed steps, then Update, due Invokes, coroutines, animation, LateUpdate and
	/// timed destroys, and finally any level load asked for during the frame. Message methods are
	/// found by reflection and cached per type and name. The lists of objects, components, invokes
	/// and coroutines are shared with MonoBehaviour and Application. Reset empties them, sets time,
	/// input and screen back to their defaults, and then raises Resetting.
	/// </summary>
	public static class Engine
	{
		public const float DefaultStep = 0.02f;
		public static event Action Resetting;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public double due; }

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();        // live, in creation order
		internal static readonly List<Component> s_Components = new List<Component>();      // live, in creation order
		internal static readonly List<KeyValuePair<double, Object>> s_Destroys = new List<KeyValuePair<double, Object>>();
		internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static double s_Time, s_RealTime;
		internal static int s_Frame;
		internal static bool s_BuildingAsset, s_InFrame;
		internal static string s_PendingLevel;
		static double s_FixedAccum;
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Reset()
		{
			foreach (GameObject go in s_Objects) MarkDestroyed(go);
			s_Objects.Clear();
			s_Components.Clear();
			s_Destroys.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_Time = s_RealTime = s_FixedAccum = 0;
			s_Frame = 0;
			s_InFrame = s_BuildingAsset = false;
			s_PendingLevel = null;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = DefaultStep;
			OpenedUrls.Clear();
			QuitRequested = false;
			Input.Clear();
			Application.Clear();
			Resources.Clear();
			Physics.Clear();
			LightmapSettings.lightmaps = new LightmapData[0];
			LightmapSettings.lightProbes = null;
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			SetScreen(1024, 768, ScreenOrientation.LandscapeLeft);
			if (Resetting != null) Resetting();
		}

		public static void SetDataPath(string dir) { Application.e_PersistentDataPath = dir; }
		public static void SetMouse(Vector3 position, bool buttonHeld) { Input.mousePosition = position; Input.e_MouseHeld = buttonHeld; }
		public static void SetTouches(params Touch[] touches) { Input.e_Touches = (Touch[])touches.Clone(); }
		public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
		public static void PressKey(KeyCode key) { Input.e_KeysPressed.Add(key); }
		public static void SetScreen(int width, int height, ScreenOrientation orientation)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.orientation = orientation;
		}
		public static void SetInternetReachability(NetworkReachability reachability) { Application.internetReachability = reachability; }
		public static void SendApplicationFocus(bool focus) { SendToAll("OnApplicationFocus", focus); }
		public static void SendApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }
		public static void SendApplicationQuit() { SendToAll("OnApplicationQuit", null); }

		public static void Run(float seconds, float step = DefaultStep)
		{
			double end = s_RealTime + seconds - 1e-6;
			while (s_RealTime < end) Step((float)Math.Min(step, end + 1e-6 - s_RealTime));
		}

		public static void Step(float seconds = DefaultStep)
		{
			s_InFrame = true;
			try { Frame(seconds); }
			finally { s_InFrame = false; }
		}

		static void Frame(float seconds)
		{
			s_Frame++;
			float dt = seconds * Time.timeScale;
			s_RealTime += seconds;
			s_Time += dt;
			Time.deltaTime = dt;
			Input.BeginFrame();
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && !m.e_Started && m.e_Awoken && !m.e_Destroyed && m.isActiveAndEnabled)
				{
					m.e_Started = true;
					Send(m, "Start", null, false);
				}
			}
			Physics.MouseMessages();
			s_FixedAccum += dt;
			while (s_FixedAccum >= Time.fixedDeltaTime - 1e-5 && Time.fixedDeltaTime > 0f)
			{
				s_FixedAccum -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				SendToEnabled("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			SendToEnabled("Update");
			RunInvokes();
			RunCoroutines();
			foreach (Component c in s_Components.ToArray())
				if (c is Animation && ((Animation)c).isActiveAndEnabled && !c.e_Destroyed) ((Animation)c).Advance(dt);
			SendToEnabled("LateUpdate");
			RunDestroys();
			if (s_PendingLevel != null)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				Application.LoadNow(level);
			}
			Input.EndFrame();
		}

		static void SendToEnabled(string message)
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.e_Started && !m.e_Destroyed && m.isActiveAndEnabled) Send(m, message, null, false);
			}
		}

		internal static void SendToAll(string message, object arg)
		{
			foreach (Component c in s_Components.ToArray())
				if (c is MonoBehaviour && !c.e_Destroyed && c.gameObject.activeInHierarchy) Send((MonoBehaviour)c, message, arg, arg != null);
		}

		// The most derived method of that name, private and inherited ones included; null when there is none.
		static MethodInfo Find(Type type, string name)
		{
			var key = (type, name);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0))
						found = m;
			s_Methods[key] = found;
			return found;
		}

		// Sends a message; an exception is logged and the frame goes on. False when there is no such method.
		internal static bool Send(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			if (hasArg && m.GetParameters().Length == 0)
			{
				foreach (MethodInfo other in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (other.Name == name && other.GetParameters().Length == 1) { m = other; break; }
			}
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object r = m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
				if (r is IEnumerator) StartCoroutine(target, (IEnumerator)r, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		// Calls a method by name (for StartCoroutine(name, value)) and gives its result.
		internal static object Call(MonoBehaviour target, string name, object arg)
		{
			MethodInfo m = null;
			foreach (MethodInfo each in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (each.Name == name && (m == null || each.GetParameters().Length == (arg == null ? 0 : 1))) m = each;
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.frame = s_Frame;
			try
			{
				if (c.routine.MoveNext())
				{
					c.wait = c.routine.Current;
					WaitForSeconds w = c.wait as WaitForSeconds;
					if (w != null) c.wait = s_Time + w.e_Seconds;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			c.done = true;
			s_Coroutines.Remove(c);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.done || c.frame == s_Frame || !s_Coroutines.Contains(c)) continue;
				if (c.owner.e_Destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					s_Coroutines.Remove(c);
					continue;
				}
				if (c.wait is double && s_Time < (double)c.wait - 1e-6) continue;
				if (c.wait is Coroutine && !((Coroutine)c.wait).done) continue;
				Advance(c);
			}
		}

		static void RunInvokes()
		{
			InvokeEntry[] due = s_Invokes.Where(e => e.due <= s_Time + 1e-6).OrderBy(e => e.due).ToArray();
			foreach (InvokeEntry e in due)
			{
				if (!s_Invokes.Contains(e)) continue;
				s_Invokes.Remove(e);
				if (!e.owner.e_Destroyed && !Send(e.owner, e.method, null, false))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		static void RunDestroys()
		{
			KeyValuePair<double, Object>[] due;
			while ((due = s_Destroys.Where(d => d.Key <= s_Time + 1e-6).ToArray()).Length > 0)
			{
				s_Destroys.RemoveAll(d => d.Key <= s_Time + 1e-6);
				foreach (KeyValuePair<double, Object> d in due) DestroyNow(d.Value);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			// Destroying a Transform is ignored silently here, whereas Unity refuses it with a
			// logged error.
			if (comp is Transform) return;
			if (go != null)
			{
				if (go.activeInHierarchy && go.e_Live) ActiveChanged(go, false);
				SendDestroy(go);
				if (go.transform.e_Parent != null) go.transform.e_Parent.e_Children.Remove(go.transform);
				MarkDestroyed(go);
				s_Objects.RemoveAll(o => o.e_Destroyed);
				s_Components.RemoveAll(c => c.e_Destroyed);
			}
			else if (comp != null)
			{
				MonoBehaviour m = comp as MonoBehaviour;
				if (m != null && comp.gameObject.e_Live && m.e_Awoken)
				{
					if (m.isActiveAndEnabled) Send(m, "OnDisable", null, false);
					Send(m, "OnDestroy", null, false);
				}
				comp.gameObject.e_Components.Remove(comp);
				s_Components.Remove(comp);
				comp.e_Destroyed = true;
			}
			else obj.e_Destroyed = true;
			s_Invokes.RemoveAll(e => e.owner.e_Destroyed);
			s_Coroutines.RemoveAll(c => c.owner.e_Destroyed);
		}

		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.e_Components.ToArray())
				if (c is MonoBehaviour && go.e_Live && c.e_Awoken && !c.e_Destroyed) Send((MonoBehaviour)c, "OnDestroy", null, false);
			foreach (Transform t in go.transform.e_Children.ToArray()) SendDestroy(t.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.e_Destroyed = true;
			foreach (Component c in go.e_Components) c.e_Destroyed = true;
			foreach (Transform t in go.transform.e_Children) MarkDestroyed(t.gameObject);
		}

		// Puts a hierarchy into the scene: Awake and OnEnable for what is active.
		internal static void Register(GameObject root)
		{
			List<Component> added = new List<Component>();
			Collect(root, added);
			foreach (Component c in added) s_Components.Add(c);
			if (root.activeInHierarchy) Wake(added);
		}

		static void Collect(GameObject go, List<Component> added)
		{
			go.e_Live = true;
			s_Objects.Add(go);
			added.AddRange(go.e_Components);
			foreach (Transform t in go.transform.e_Children) Collect(t.gameObject, added);
		}

		static void Wake(List<Component> list)
		{
			foreach (Component c in list)
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (c.e_Destroyed || !c.gameObject.activeInHierarchy) continue;
				if (!c.e_Awoken)
				{
					c.e_Awoken = true;
					if (m != null) Send(m, "Awake", null, false);
				}
				if (m != null && m.enabled && !m.e_Destroyed) Send(m, "OnEnable", null, false);
			}
		}

		internal static void Added(Component c)
		{
			s_Components.Add(c);
			if (c.gameObject.activeInHierarchy) Wake(new List<Component> { c });
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			List<Component> list = new List<Component>();
			Gather(go, list);
			if (active) Wake(list);
			else
				foreach (Component c in list)
					if (c is MonoBehaviour && c.e_Awoken && ((MonoBehaviour)c).enabled) Send((MonoBehaviour)c, "OnDisable", null, false);
		}

		static void Gather(GameObject go, List<Component> list)
		{
			list.AddRange(go.e_Components);
			foreach (Transform t in go.transform.e_Children)
				if (t.gameObject.e_Active) Gather(t.gameObject, list);
		}

		static readonly Dictionary<(string, Type), Type> s_Types = new Dictionary<(string, Type), Type>();

		internal static Type FindType(string name, Type baseType)
		{
			Type found;
			if (!s_Types.TryGetValue((name, baseType), out found)) s_Types[(name, baseType)] = found = Search(name, baseType);
			return found;
		}

		static Type Search(string name, Type baseType)
		{
			try { Assembly.Load("Game"); }   // the game's scripts, which nothing may have loaded yet
			catch (System.IO.IOException) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && !t.IsAbstract && baseType.IsAssignableFrom(t)) return t;
			}
			return null;
		}
	}
}
