// Stand-in for Unity's engine (UnityEngine): Animation, AnimationState and AnimationClip. Nothing is animated: a
// playing state has a time that advances with the frames by its speed (backwards when negative) and stops at its
// end, rewound, as a clip that plays once does.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AnimationState
	{
		internal bool e_Playing;
		internal AnimationState(AnimationClip clip) { this.clip = clip; }
		public AnimationClip clip { get; }
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
	}

	public class Animation : Behaviour, IEnumerable
	{
		// Kept as clips so that Instantiate copies them; the states are made from them when first asked for.
		List<AnimationClip> e_Clips = new List<AnimationClip>();
		AnimationClip e_Clip;
		readonly List<AnimationState> e_States = new List<AnimationState>();
		readonly Queue<string> e_Queue = new Queue<string>();

		public AnimationClip clip { get { return e_Clip; } set { e_Clip = value; if (value != null) AddClip(value, value.name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (this[newName] != null) return;
			if (clip.name != newName)
			{
				clip = (AnimationClip)Instantiate(clip);
				clip.name = newName;
			}
			e_Clips.Add(clip);
		}

		// The state of that clip name; null when the component has no such clip.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in e_States) if (s.name == name) return s;
				foreach (AnimationClip c in e_Clips)
					if (c != null && c.name == name)
					{
						AnimationState s = new AnimationState(c);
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

		// The default clip; when none was set (placeholders set none), the first one added.
		public bool Play()
		{
			AnimationClip c = e_Clip != null ? e_Clip : e_Clips.Find(x => x != null);
			return c != null && Play(c.name);
		}
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in e_States)
				if (other != s && other.e_Playing) { other.e_Playing = false; other.time = 0f; }
			e_Queue.Clear();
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

		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return null;
			if (!isPlaying) Play(animation);
			else e_Queue.Enqueue(animation);
			return s;
		}

		public void Stop()
		{
			foreach (AnimationState s in e_States) { s.e_Playing = false; s.time = 0f; }
			e_Queue.Clear();
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in e_States.ToArray())
			{
				if (!s.e_Playing) continue;
				s.time += dt * s.speed;
				if (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)
				{
					s.e_Playing = false;
					s.time = 0f;
					if (e_Queue.Count > 0) Play(e_Queue.Dequeue());
				}
			}
		}
	}
}
