// Stand-in for Unity's legacy Animation (Unity 4 API): no skinning is computed; the component plays, reports and advances its clips' states in time
// (playAutomatically plays the default clip once the object is running; a clip that is not looping stops and rewinds at its end).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; }
		public WrapMode wrapMode { get; set; }

		public AnimationClip() { frameRate = 30f; }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			speed = 1f;
			weight = 1f;
			wrapMode = clip.wrapMode;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable, ITicking
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		bool m_autoPlayed;

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_states) if (s.name == name) return s;
				if (clip != null && clip.name == name) return AddState(clip, name);
				return null;
			}
		}

		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState(c, name);
			if (s.wrapMode == WrapMode.Default) s.wrapMode = wrapMode;
			m_states.Add(s);
			return s;
		}

		public bool isPlaying { get { return m_states.Exists(s => s.enabled); } }

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in m_states) if (s != state && s.enabled) { s.enabled = false; s.time = 0f; }
			state.enabled = true;
			m_autoPlayed = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		public void Sample() { }

		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		void ITicking.Tick(float deltaTime)
		{
			if (!m_autoPlayed)
			{
				m_autoPlayed = true;
				if (playAutomatically) Play();
				return;
			}
			foreach (AnimationState s in m_states)
			{
				if (!s.enabled) continue;
				s.time += deltaTime * s.speed;
				if (s.time >= s.length && s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.wrapMode != WrapMode.ClampForever)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}
	}
}
