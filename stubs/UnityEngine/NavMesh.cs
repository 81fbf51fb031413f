// Stand-ins for UnityEngine.NavMeshAgent, NavMesh and NavMeshHit (Unity 4 API): no navigation mesh is baked, so the whole world is walkable:
// an agent moves straight toward its destination at its speed each frame and stops within its stopping distance; SamplePosition finds
// the point asked about; NavMesh.Raycast is never blocked.
using System.Collections.Generic;

namespace UnityEngine
{

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public static class NavMesh
	{
		// Unity's built-in navmesh layers; the project's own take the next free indices as they are named.
		static readonly List<string> s_layers = new List<string> { "Default", "Not Walkable", "Jump" };

		public static int GetNavMeshLayerFromName(string layerName)
		{
			lock (s_layers)
			{
				int i = s_layers.IndexOf(layerName);
				if (i >= 0) return i;
				if (s_layers.Count >= 32) return -1;
				s_layers.Add(layerName);
				return s_layers.Count - 1;
			}
		}

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = allowedMask, hit = true };
			return true;
		}

		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int passableMask)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = Vector3.Distance(sourcePosition, targetPosition), mask = passableMask, hit = false };
			return false;
		}
	}

	public sealed class NavMeshAgent : Behaviour, ITicking
	{
		Vector3 m_destination;
		bool m_hasPath, m_stopped;
		Vector3 m_velocity;
		Vector3? m_nextPosition;

		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updatePosition = true;
		public bool updateRotation = true;

		public Vector3 nextPosition { get { return m_nextPosition ?? transform.position; } set { m_nextPosition = value; } }
		public bool hasPath { get { return m_hasPath; } }
		public bool pathPending { get { return false; } }
		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
		public float remainingDistance { get { return m_hasPath ? Vector3.Distance(nextPosition, m_destination) : 0f; } }

		public bool SetDestination(Vector3 target)
		{
			m_destination = target;
			m_hasPath = true;
			return true;
		}

		public void Stop() { Stop(false); }
		public void Stop(bool stopUpdates) { m_stopped = true; m_velocity = Vector3.zero; }
		public void Resume() { m_stopped = false; }

		void ITicking.Tick(float deltaTime)
		{
			m_velocity = Vector3.zero;
			if (!m_hasPath || m_stopped || deltaTime <= 0f) return;
			Vector3 from = nextPosition;
			Vector3 to = m_destination - from;
			float left = to.magnitude - stoppingDistance;
			if (left <= 0f) return;
			Vector3 step = to.normalized * Mathf.Min(speed * deltaTime, left);
			m_velocity = step / deltaTime;
			if (updatePosition)
			{
				transform.position = from + step;
				m_nextPosition = null;
			}
			else m_nextPosition = from + step;
			Vector3 flat = new Vector3(step.x, 0f, step.z);
			if (updateRotation && flat.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
