/*
 * Enemy boat AI on a Runner: it picks branches at track joints by the player's side and drops
 * obstacles toward the player when they are inside a view cone. RunBehavior(true) starts Behavior,
 * which starts WaitEndOfTrack at once and DropObstacles after delayDropObstacles.
 * RunBehavior(false) stops all three coroutines by name. m_run keeps them from being started
 * twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Runner))]
public class RunnerAIBoat : MonoBehaviour
{
	public Transform boat;
	public Transform obstacles;
	public float viewConeDistance = 60f;
	public float coneAngle = 20f;
	public float delayDropObstacles = 5f;

	private Runner m_runner;
	private Track m_track;
	private Track m_previous;
	private GameObject m_player;
	private ObstacleFactory m_factory;
	private Vector3 m_target;
	private DropObstacles drop;
	private BoatRotation m_boatRotation;
	private bool m_run;

	void Awake ()
	{
		m_runner = GetComponent<Runner> ();
		m_player = GameObject.FindGameObjectWithTag ("Player");
		// The lookup goes through the parent, so the object needs a parent.
		m_boatRotation = transform.parent.gameObject.GetComponentInChildren<BoatRotation>();
		m_factory = (ObstacleFactory)FindObjectOfType (typeof(ObstacleFactory));
		if (obstacles == null && boat != null) {
			// obstacles defaults to boat's child named Obstacles and is the spawn point for drops.
			obstacles = boat.Find ("Obstacles");
		}
	}

	public void RunBehavior(bool e){
		if (e && !m_run) {
				m_run = true;
				StartCoroutine("Behavior");
		} else if(!e && m_run){
			StopCoroutine("Behavior");
			StopCoroutine("WaitEndOfTrack");
			StopCoroutine("DropObstacles");
			m_run = false;
		}
	}

	IEnumerator Behavior ()
	{
		if (m_runner) {
			StartCoroutine ("WaitEndOfTrack");
		}
		yield return new WaitForSeconds(delayDropObstacles);
		StartCoroutine ("DropObstacles");
	}

	/// <summary>
	/// Each frame this writes a branch weight from the player's side into the Runner, then restarts
	/// itself while the runner has a track.
	/// </summary>
	IEnumerator WaitEndOfTrack(){
		m_track = m_runner.track;
		m_runner.directionWeight = GetDirectionFromPlayer();
		yield return null;
		if (m_track != null) {
			StartCoroutine ("WaitEndOfTrack");
		}
	}

	int GetRandomIntersection ()
	{
		List<int> intersections = GetIntersections ();
		if (intersections.Count == 0) {
			return 0;
		}
		intersections.Shuffle ();
		return intersections [0];
	}

	/// <summary>
	/// Each non-null joint connection is listed as its index minus one, so slots 0, 1, 2 become -1,
	/// 0, 1; with no track or joint the result is null.
	/// </summary>
	List<int> GetIntersections ()
	{
		if (m_track == null || m_track.joint == null) {
			return null;
		}
		List<int> intersections = new List<int> ();
		for (int i = 0; i < m_track.joint.connections.Length; i++) {
			if (m_track.joint.connections [i] != null) {
				intersections.Add (i - 1);
			}
		}
		return intersections;
	}

	/// <summary>
	/// With the player to the right (positive side), the first negative entry is returned; to the
	/// left, the first positive one. Otherwise, or when none matches, a random entry is chosen.
	/// </summary>
	int GetDirectionFromPlayer ()
	{
		List<int> intersections = GetIntersections ();
		if (intersections == null || intersections.Count == 0) {
			return 0;
		}
		float side = GetPlayerSide ();
		if (side > 0) {
			for (int i = 0; i < intersections.Count; i++) {
				if (intersections [i] < 0) {
					return intersections [i];
				}
			}
		} else if (side < 0) {
			for (int i = 0; i < intersections.Count; i++) {
				if (intersections [i] > 0) {
					return intersections [i];
				}
			}
		}
		return GetRandomIntersection ();
	}

	/// <summary>
	/// The player is projected onto the local x axis, so the result is the cosine against
	/// transform.right: about ±1, or 0 when the player is straight ahead.
	/// </summary>
	float GetPlayerSide(){
		if(m_player == null){ return 0f; }
		Vector3 localPoint = transform.InverseTransformPoint (m_player.transform.position);
	   	localPoint.z = localPoint.y = 0f;
		Vector3 point = transform.TransformPoint (localPoint);
		float angle = Vector3.Dot ((point - transform.position).normalized, transform.right);
		return angle;
	}

	float GetPlayerSideDistance(){
		if(m_player == null){ return 0f; }
		Vector3 localPoint = transform.InverseTransformPoint (m_player.transform.position);
		localPoint.z = localPoint.y = 0f;
		Vector3 point = transform.TransformPoint (localPoint);
		return (point - transform.position).x;
	}

	IEnumerator DropObstacles ()
	{
		while (true) {
			// A drop needs the player inside the cone and more than 5 units away, plus a factory
			// and a spawn point.
			List<Vector3> points = Triangle ();
			if (points.Count == 3 && PointInsideTriangle (points [0], points [1], points [2], m_player.transform.position) 
				&& Vector3.Distance(transform.position, m_player.transform.position)>5 && m_factory != null && obstacles != null) {
				float side = GetPlayerSideDistance();
				GameObject obj = m_factory.CreateObstacles();
				if(obj != null){
				Messenger<SwampPoliceAudio.AudioSwampPolice,string>.Broadcast ("Audio",SwampPoliceAudio.AudioSwampPolice.Laugh, null,MessengerMode.DONT_REQUIRE_LISTENER);
				obj.transform.position = obstacles.position;
				drop = obj.GetComponent<DropObstacles> ();
				// The target is 1% of the way from the spawn point to the player, with its height
				// set to -1.5.
				Vector3 target = obstacles.position + (m_player.transform.position - obstacles.position).normalized * (m_player.transform.position - obstacles.position).magnitude * 0.01f;
				m_target = new Vector3 (target.x, -1.5f, target.z);
				drop.Trajectory = CurveToPoint.ComputeTrajectory (obstacles.position, m_target, 30f, 20f, 7f, 1, CurveToPoint.Axis.y);
				drop.Run ();
				// After a drop it waits delayDropObstacles; otherwise it checks again next frame.
				yield return new WaitForSeconds (delayDropObstacles);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// The corners sit viewConeDistance from the boat at ±coneAngle off the world +z axis: with 60
	/// and 20°, that is 56.38 ahead and 20.52 to each side. The points are then taken into boat
	/// space, rotated about up by an angle from the boat's heading, and returned to world space.
	/// </summary>
	public List<Vector3> Triangle ()
	{
		float distance = viewConeDistance;
		float c = viewConeDistance;
		float distance2 = 10f;
		distance = c * Mathf.Cos (Mathf.Deg2Rad * coneAngle);
		distance2 = Mathf.Sqrt ((c * c) - (distance * distance));
		Vector3 center = boat.position;
		Vector3 left = new Vector3 (center.x + distance2, boat.position.y, center.z + distance);
		Vector3 right = new Vector3 (center.x - distance2, boat.position.y, center.z + distance);
		
		float eAngle = Mathf.Atan2 (-boat.forward.x, -boat.forward.z) * Mathf.Rad2Deg;
		center = boat.InverseTransformPoint (center);
		left = boat.InverseTransformPoint (left);
		right = boat.InverseTransformPoint (right);
		center = Quaternion.AngleAxis (eAngle, Vector3.up) * center;
		left = Quaternion.AngleAxis (eAngle, Vector3.up) * left;
		right = Quaternion.AngleAxis (eAngle, Vector3.up) * right;
		center = boat.TransformPoint (center);
		left = boat.TransformPoint (left);
		right = boat.TransformPoint (right);
		return new List<Vector3> (){left, center, right};
	}

	/// <summary>
	/// cross1 is the triangle normal, and each edge's in-plane perpendicular is dotted with D
	/// relative to that edge's start. D is inside when all three signs match, so points on an edge
	/// count as outside, and any offset along the normal is ignored.
	/// </summary>
	public bool PointInsideTriangle ( Vector3 _pointA, Vector3 _pointB, Vector3 _pointC, Vector3 _pointD)  
	{
	    Vector3 cross1 = Vector3.Cross (_pointB - _pointA, _pointC - _pointB);
	    Vector3 cross2 = Vector3.Cross (cross1, _pointB - _pointA);
	    Vector3 cross3 = Vector3.Cross (cross1, _pointC - _pointB);
	    Vector3 cross4 = Vector3.Cross (cross1, _pointA - _pointC);
	 
		float dot1 = Vector3.Dot (cross2, _pointD - _pointA);
		float dot2 = Vector3.Dot (cross3, _pointD - _pointB);
		float dot3 = Vector3.Dot (cross4, _pointD - _pointC);
	 
	    bool inTriangle = (dot1 > 0 && dot2 > 0 && dot3 > 0) || (dot1 < 0 && dot2 < 0 && dot3 < 0);
	    return inTriangle;
	    
	}
}
