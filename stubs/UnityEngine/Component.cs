// Stand-in for Unity's engine (UnityEngine): Component, Behaviour and MonoBehaviour (Invoke and coroutines, run by
// the frame loop in Engine.cs).
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Component and Behaviour pass their lookups, names and messages on to the owning GameObject.
	/// MonoBehaviour's Invoke and coroutine calls only add entries to, or remove them from,
	/// Engine's shared lists, which the frame loop later runs.
	/// </summary>
	public class Component : Object
	{
		internal GameObject e_GameObject;
		internal bool e_Awoken, e_Started;

		public GameObject gameObject { get { return e_GameObject; } }
		public Transform transform { get { return e_GameObject.transform; } }
		public override string name { get { return e_GameObject.name; } set { e_GameObject.name = value; } }
		public string tag { get { return e_GameObject.tag; } set { e_GameObject.tag = value; } }

		public Renderer renderer { get { return e_GameObject.renderer; } }
		public Collider collider { get { return e_GameObject.collider; } }
		public Rigidbody rigidbody { get { return e_GameObject.rigidbody; } }
		public Animation animation { get { return e_GameObject.animation; } }

		public Component GetComponent(Type type) { return e_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return e_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return e_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return e_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return e_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return e_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { e_GameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool e_Enabled = true;

		public bool enabled
		{
			get { return e_Enabled; }
			set
			{
				if (value == e_Enabled) return;
				e_Enabled = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m != null && e_GameObject.e_Live && e_Awoken && e_GameObject.activeInHierarchy)
					Engine.Send(m, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
		public bool isActiveAndEnabled { get { return e_Enabled && e_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Engine.s_Invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Engine.s_Time + time });
		}
		public void CancelInvoke(string methodName) { Engine.s_Invokes.RemoveAll(e => e.owner == (object)this && e.method == methodName); }
		public bool IsInvoking(string methodName) { return Engine.s_Invokes.Exists(e => e.owner == (object)this && e.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = Engine.Call(this, methodName, value);
			return r is IEnumerator ? Engine.StartCoroutine(this, (IEnumerator)r, methodName) : null;
		}
		public void StopCoroutine(string methodName) { Engine.s_Coroutines.RemoveAll(c => c.owner == (object)this && c.method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;      // what the last yield returned
		internal int frame;        // the frame it last ran in
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float e_Seconds;
		public WaitForSeconds(float seconds) { e_Seconds = seconds; }
	}
}
