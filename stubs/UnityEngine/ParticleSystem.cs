// Stand-in for UnityEngine.ParticleSystem (Unity 4 API): no particles are simulated. The system stores its settings; Play, Stop, Pause,
// Emit and Clear set its state (playOnAwake plays it on its first frame), and Emit counts the particles asked for.
namespace UnityEngine
{

	public class ParticleSystem : Component, ITicking
	{
		bool m_touched;

		public float emissionRate = 10f;
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float gravityModifier;
		public int maxParticles = 1000;
		public bool loop = true;
		public bool playOnAwake = true;
		public float playbackSpeed = 1f;
		public float duration = 5f;
		public float time;

		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { Each(withChildren, p => { p.m_touched = true; p.isPlaying = true; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Each(withChildren, p => { p.m_touched = true; p.isPlaying = false; p.time = 0f; }); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { Each(withChildren, p => { p.m_touched = true; p.isPlaying = false; }); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { Each(withChildren, p => p.particleCount = 0); }
		public void Emit(int count) { particleCount = Mathf.Min(maxParticles, particleCount + count); }

		void Each(bool withChildren, System.Action<ParticleSystem> action)
		{
			if (!withChildren) { action(this); return; }
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
		}

		void ITicking.Tick(float deltaTime)
		{
			if (!m_touched)
			{
				m_touched = true;
				if (playOnAwake) isPlaying = true;
				return;
			}
			if (!isPlaying) return;
			time += deltaTime * playbackSpeed;
			if (time >= duration)
			{
				if (loop) time %= duration;
				else isPlaying = false;
			}
		}
	}
}
