// Stand-in for Unity's engine (UnityEngine): Object, the base of everything the engine owns. A destroyed object
// equals null and is false as a bool; Destroy takes effect at the end of the frame; Instantiate deep-copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal bool e_Destroyed;
		internal bool e_DontDestroy;
		readonly int e_Id = ++s_NextId;
		string e_Name = "";

		public virtual string name { get { return e_Name; } set { e_Name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return e_Id; }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }

		static bool IsNull(Object o) { return (object)o == null || o.e_Destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.s_Destroys.Add(new KeyValuePair<double, Object>(Engine.s_Time + t, obj));
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			if (c != null) target = c.gameObject;
			// Flags the target's GameObject even when it has a parent, whereas Unity honours
			// DontDestroyOnLoad only for root objects and components on them.
			target.e_DontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// A typed array, as Unity gives (callers cast it to GameObject[] or Renderer[]).
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.e_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.e_Components)
					if (type.IsInstanceOfType(c) && !c.e_Destroyed) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				// A copied Material, or any other object that is neither a GameObject nor a
				// Component, keeps the original's name here, while Unity's Instantiate appends
				// (Clone) to the name of every copy.
				Object copy = original is Material ? new Material((Material)original) : (Object)original.MemberwiseClone();
				copy.e_Destroyed = false;
				return copy;
			}
			if (comp != null) go = comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneHierarchy(go, null, map);
			clone.name = go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			Engine.Register(clone);
			return comp != null ? map[comp] : clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			GameObject go = o as GameObject;
			Transform t = go != null ? go.transform : o is Component ? ((Component)o).transform : null;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return o;
		}

		static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, true);
			map[src] = go;
			go.layer = src.layer;
			go.tag = src.tag;
			go.e_Active = src.e_Active;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			t.e_Parent = parent;
			if (parent != null) parent.e_Children.Add(t);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.e_Components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.e_GameObject = go;
				if (c is Behaviour) ((Behaviour)copy).e_Enabled = ((Behaviour)c).e_Enabled;
				go.e_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.e_Children)
				CloneHierarchy(child.gameObject, t, map);
			return go;
		}

		// Copies what Unity serializes: for the engine's own components every field, for scripts the public and
		// [SerializeField] ones; references into the copied hierarchy point at the copies.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			for (Type type = src.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				bool engine = type.Namespace == "UnityEngine";
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine ? f.IsInitOnly : !IsSerialized(f)) continue;
					object v;
					if (CloneValue(f.GetValue(src), f.FieldType, map, 0, out v)) f.SetValue(dst, v);
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized;
		}

		static bool CloneValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			// A null array, List or [Serializable] class field stays null in the copy here,
			// whereas Unity's serializer keeps no null for these and gives the copy an empty
			// collection or a new instance.
			if (v == null || v is string || type.IsValueType || type.IsPrimitive) return true;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) result = mapped;
				return true;
			}
			if (depth > 7) return false;
			Type vt = v.GetType();
			if (vt.IsArray)
			{
				Array src = (Array)v;
				Array arr = Array.CreateInstance(vt.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					object e;
					if (CloneValue(src.GetValue(i), vt.GetElementType(), map, depth + 1, out e)) arr.SetValue(e, i);
				}
				result = arr;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(vt);
				Type et = vt.GetGenericArguments()[0];
				foreach (object item in (IList)v)
				{
					object e;
					list.Add(CloneValue(item, et, map, depth + 1, out e) ? e : null);
				}
				result = list;
				return true;
			}
			if (!vt.IsDefined(typeof(SerializableAttribute), false) || vt.Namespace != null && vt.Namespace.StartsWith("System"))
				return false;
			object copy = Activator.CreateInstance(vt, true);
			for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object e;
					if (IsSerialized(f) && CloneValue(f.GetValue(v), f.FieldType, map, depth + 1, out e)) f.SetValue(copy, e);
				}
			result = copy;
			return true;
		}
	}
}
