/*
 * Moves this object through the Trajectory points over a quarter second once Run is called, then
 * broadcasts the DropObstcales audio message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DropObstacles : MonoBehaviour
{
	private List<Vector3> m_trajectory = new List<Vector3> ();
	private float delay = 0.25f;
	private float m_time;
	private int count;

	public List<Vector3> Trajectory {
		get{ return m_trajectory; }
		set{ m_trajectory = value; }
	}

	public void Run ()
	{
		StartCoroutine ("Move");
	}
	
	IEnumerator Move ()
	{
		m_time = 0f;
		while (m_time < delay) {
			m_time += Time.deltaTime;
			// m_time·4 maps the 0.25 s window onto 0..1. With 20 points at m_time 0.1 the index is
			// 8; at the end Lerp clamps to Count, and the guard skips that value.
			count = (int)Mathf.Lerp (0f, (float)m_trajectory.Count, m_time * 4f);
			if (count < m_trajectory.Count) {
				transform.position = m_trajectory [count];
			}
			yield return null;
		}
		Messenger<SwampPoliceAudio.AudioSwampPolice,string>.Broadcast ("Audio",SwampPoliceAudio.AudioSwampPolice.DropObstcales, null,MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
