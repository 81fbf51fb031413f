/*
 * Gives the respawn spot nearest the object tagged Player among this road's child respawn points,
 * falling back to the road's own position when no player existed at Awake.
 */
using UnityEngine;

public class DirRoadWithRespawnPoint : DirectionalRoad {

	private RespawnPoint[] m_repawnPoints;
	private Transform m_transform;

	void Awake() {
		m_repawnPoints = GetComponentsInChildren<RespawnPoint>();

		var player = GameObject.FindGameObjectWithTag("Player");
		if(player != null)
		{
			m_transform = player.transform;
		}
	}

	public override Vector3 GetPosition()
	{
		if (m_transform != null) {
			return GetClosestPoint(m_transform.position);
		}
		return transform.position;
	}

	public override Vector3 GetResetDirection()
	{
		return transform.forward;
	}

	private Vector3 GetClosestPoint(Vector3 position) {
		// Points 10000 units or more from the player never replace the default, so the road's own
		// position is returned then, or when there are no child points.
		float minDist = 10000.0f;
		Vector3 result = transform.position;
		for (int i = 0; i < m_repawnPoints.Length; i++) {
			var dist = Vector3.Distance(m_repawnPoints [i].transform.position, position);
			if (dist < minDist) {
				result = m_repawnPoints [i].transform.position;
				minDist = dist;
			}
		}
		return result;
	}
}
