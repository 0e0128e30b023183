// Stand-in for Unity's engine (UnityEngine): GameObject, a named holder of components with a Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps its components in a list that starts with its Transform and registers itself with
	/// Engine unless built as an asset. Activation changes and added components go to Engine only
	/// while the object is live.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> e_Components = new List<Component>();
		internal bool e_Active = true;
		internal bool e_Live;   // in the scene (an asset such as a loaded prefab is not)
		Transform e_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool unregistered)
		{
			this.name = name;
			e_Transform = new Transform();
			e_Transform.e_GameObject = this;
			e_Components.Add(e_Transform);
			if (!unregistered && !Engine.s_BuildingAsset) Engine.Register(this);
		}

		public Transform transform { get { return e_Transform; } }
		/// <summary>
		/// In this stub the layer setter keeps any int, unlike Unity, which logs an error for a
		/// layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return e_Active; } }
		public bool activeInHierarchy
		{
			get { return e_Active && (e_Transform.e_Parent == null || e_Transform.e_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == e_Active) return;
			bool was = activeInHierarchy;
			e_Active = value;
			if (e_Live && was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.e_GameObject = this;
			e_Components.Add(c);
			if (e_Live) Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in e_Components)
				if (type.IsInstanceOfType(c) && !c.e_Destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return Collect<T>(typeof(T), false, true); }
		public T GetComponentInChildren<T>()
		{
			T[] all = Collect<T>(typeof(T), true, false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return Collect<T>(typeof(T), true, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(typeof(T), true, includeInactive); }

		T[] Collect<T>(Type type, bool children, bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(type, children, includeInactive, found);
			return found.ToArray();
		}
		void Collect<T>(Type type, bool children, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in e_Components)
				if (type.IsInstanceOfType(c) && !c.e_Destroyed) found.Add((T)(object)c);
			if (children)
				foreach (Transform t in e_Transform.e_Children)
					t.gameObject.Collect(type, true, includeInactive, found);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in e_Components.ToArray())
				if (c is MonoBehaviour && !c.e_Destroyed)
					received |= Engine.Send((MonoBehaviour)c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
