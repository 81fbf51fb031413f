// Stand-ins for UnityEngine.AudioSource, AudioClip and AudioListener (Unity 4 API): no sound is mixed. A source stores its clip and
// settings; Play, PlayOneShot, Pause and Stop set isPlaying, and a playing clip of known length ends by itself unless it loops;
// playOnAwake starts the clip on the source's first frame.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour, ITicking
	{
		bool m_touched;
		float m_oneShotEnd;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public int priority = 128;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public bool ignoreListenerPause;

		public bool isPlaying { get; private set; }
		public float time { get; set; }

		public void Play() { m_touched = true; isPlaying = true; time = 0f; }
		public void Pause() { m_touched = true; isPlaying = false; }
		public void Stop() { m_touched = true; isPlaying = false; time = 0f; m_oneShotEnd = 0f; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			m_touched = true;
			isPlaying = true;
			if (clip != null) m_oneShotEnd = Mathf.Max(m_oneShotEnd, Time.time + clip.length);
		}

		void ITicking.Tick(float deltaTime)
		{
			if (!m_touched)
			{
				m_touched = true;
				if (playOnAwake && clip != null) Play();
				return;
			}
			if (!isPlaying) return;
			time += deltaTime * Mathf.Abs(pitch);
			bool clipDone = clip == null || clip.length > 0f && time >= clip.length;
			if (clipDone && loop && clip != null) { time %= clip.length; clipDone = false; }
			bool oneShotDone = m_oneShotEnd <= Time.time;
			if (clipDone && oneShotDone && (clip == null || clip.length > 0f || m_oneShotEnd > 0f)) Stop();
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
