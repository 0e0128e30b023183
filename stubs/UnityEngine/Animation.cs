// Stand-in for Unity's engine (UnityEngine): Animation, AnimationState and AnimationClip. Nothing is animated: a
// state has a time that advances with the frames while it plays, and it stops at its length unless it loops.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal bool e_Playing;
		public AnimationState(AnimationClip clip) { this.clip = clip; }
		public AnimationClip clip { get; }
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
		public float time { get; set; }
		public float normalizedTime { get { return length > 0f ? time / length : 1f; } set { time = value * length; } }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public bool enabled { get { return e_Playing; } set { e_Playing = value; } }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		// Kept as clips so that Instantiate copies them; the states are made from them when first asked for.
		List<AnimationClip> e_Clips = new List<AnimationClip>();
		AnimationClip e_Clip;
		readonly List<AnimationState> e_States = new List<AnimationState>();
		readonly Queue<string> e_Queue = new Queue<string>();

		public AnimationClip clip { get { return e_Clip; } set { e_Clip = value; if (value != null) AddClip(value, value.name); } }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public int GetClipCount() { return e_Clips.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (this[newName] != null) return;
			if (clip.name != newName)
			{
				AnimationClip named = (AnimationClip)Instantiate(clip);
				named.name = newName;
				clip = named;
			}
			e_Clips.Add(clip);
		}
		public void RemoveClip(string clipName)
		{
			e_Clips.RemoveAll(c => c.name == clipName);
			e_States.RemoveAll(s => s.name == clipName);
		}
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

		// The state of that clip name; null when the component has no such clip.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in e_States) if (s.name == name) return s;
				foreach (AnimationClip c in e_Clips)
					if (c != null && c.name == name)
					{
						AnimationState s = new AnimationState(c) { wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
						e_States.Add(s);
						return s;
					}
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach (AnimationClip c in e_Clips.ToArray()) { AnimationState made = c != null ? this[c.name] : null; }
			return e_States.ToArray().GetEnumerator();
		}

		public bool isPlaying { get { return e_States.Exists(s => s.e_Playing); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.e_Playing; }

		public bool Play() { return e_Clip != null && Play(e_Clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in e_States) if (other != s) other.e_Playing = false;
			e_Queue.Clear();
			if (!s.e_Playing) s.time = 0f;
			s.e_Playing = true;
			return true;
		}
		// The callers hand the clip itself: it is played under its name, added first if the component lacks it.
		public bool Play(AnimationClip clip)
		{
			if (clip == null) return false;
			AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			AnimationState s = this[animation];
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else e_Queue.Enqueue(animation);
			return s;
		}

		public void Stop()
		{
			foreach (AnimationState s in e_States) { s.e_Playing = false; s.time = 0f; }
			e_Queue.Clear();
		}
		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.e_Playing = false; s.time = 0f; }
		}
		public void Rewind() { foreach (AnimationState s in e_States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
		public void Sample() { }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in e_States.ToArray())
			{
				if (!s.e_Playing) continue;
				s.time += dt * s.speed;
				bool loops = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever;
				if (!loops && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f))
				{
					s.e_Playing = false;
					s.time = 0f;
					if (e_Queue.Count > 0) Play(e_Queue.Dequeue());
				}
			}
		}
	}
}
