// Stand-in for Unity's engine (UnityEngine): Application, Resources and the asset types. Scenes and prefabs are not
// written: a scene or prefab is a placeholder GameObject named after it, carrying the MonoBehaviour of that name,
// whose null Component/GameObject fields are filled with blank children standing for the content (not the
// [HideInInspector] ones, which a scene cannot wire).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static string e_PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "data");
		static bool s_Loading;
		static readonly List<string> s_Levels = new List<string>();

		public static string persistentDataPath { get { return e_PersistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static NetworkReachability internetReachability { get; internal set; }
		public static bool runInBackground { get; set; }
		public static string loadedLevelName { get; private set; } = "";

		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
		public static void Quit() { Engine.QuitRequested = true; }

		// At once from outside a frame; at the end of the frame when called from the game's code, as Unity does.
		public static void LoadLevel(string name)
		{
			if (Engine.s_InFrame || s_Loading) Engine.s_PendingLevel = name;
			else LoadNow(name);
		}

		internal static void LoadNow(string name)
		{
			s_Loading = true;
			foreach (GameObject go in Engine.s_Objects.ToArray())
				if (!go.e_Destroyed && go.transform.parent == null && !go.e_DontDestroy) Engine.DestroyNow(go);
			if (!s_Levels.Contains(name)) s_Levels.Add(name);
			loadedLevelName = name;
			Resources.Placeholder(name, false);
			s_Loading = false;
			Engine.SendToAll("OnLevelWasLoaded", s_Levels.IndexOf(name));
		}

		internal static void Clear()
		{
			internetReachability = NetworkReachability.NotReachable;
			loadedLevelName = "";
			s_Loading = false;
			s_Levels.Clear();
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object found;
			if (s_Loaded.TryGetValue(key, out found) && found != null) return found;
			found = Find(path, type);
			if (found != null) s_Loaded[key] = found;
			return found;
		}

		static Object Find(string path, Type type)
		{
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, last + ".*") : new string[0];
				if (files.Length > 0) return new TextAsset(File.ReadAllBytes(files[0])) { name = last };
				if (type == typeof(TextAsset)) return null;
			}
			if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Placeholder(last, true);
				if (prefab != null && type == typeof(Object) || type == typeof(GameObject)) return prefab;
				if (prefab != null) return prefab.GetComponent(type);
				if (typeof(Component).IsAssignableFrom(type)) return null;
			}
			if (type == typeof(Object)) type = typeof(Texture2D);
			if (type.IsAbstract) return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = last;
			return asset;
		}

		public static void UnloadUnusedAssets() { }

		internal static void Clear()
		{
			foreach (Object o in s_Loaded.Values)
				if (o is GameObject) o.e_Destroyed = true;
			s_Loaded.Clear();
		}

		// The GameObject named `name` carrying the MonoBehaviour of that name (null when there is none). An asset gets
		// no messages; a scene object is put into the scene at once (Awake, OnEnable).
		internal static GameObject Placeholder(string name, bool asset)
		{
			Type type = Engine.FindType(name, typeof(MonoBehaviour));
			if (type == null) return null;
			bool was = Engine.s_BuildingAsset;
			Engine.s_BuildingAsset = true;
			GameObject go;
			try
			{
				go = new GameObject(name);
				Component main = go.AddComponent(type);
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (Object.IsSerialized(f) && !f.IsDefined(typeof(HideInInspector), true) && f.GetValue(main) as Object == null)
							Fill(go, main, f);
			}
			finally
			{
				Engine.s_BuildingAsset = was;
			}
			if (!asset) Engine.Register(go);
			return go;
		}

		static void Fill(GameObject go, Component main, FieldInfo f)
		{
			Type ft = f.FieldType;
			if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) return;
			if (ft == typeof(Collider)) ft = typeof(BoxCollider);
			if (ft == typeof(Renderer)) ft = typeof(MeshRenderer);
			if (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) return;
			GameObject child = new GameObject(f.Name);
			child.transform.SetParent(go.transform, false);
			f.SetValue(main, ft == typeof(GameObject) ? child : ft == typeof(Transform) ? (object)child.transform : child.AddComponent(ft));
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] e_Bytes = new byte[0];
		public TextAsset() { }
		internal TextAsset(byte[] bytes) { e_Bytes = bytes; }
		public byte[] bytes { get { return e_Bytes; } }
		public string text { get { return new StreamReader(new MemoryStream(e_Bytes), true).ReadToEnd(); } }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
}
