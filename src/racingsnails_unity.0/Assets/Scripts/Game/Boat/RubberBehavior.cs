/*
 * Steers a Runner sideways by choosing a target lateral offset every interval seconds while
 * Movement.maxSpeed is positive. Update eases Runner.offset toward that target each frame. The
 * target mixes the upcoming track bend (0.3), a player term (0.5) and a random value (0.2), then
 * doubles and clamps the sum to ±offsetRange/2. Direction reports whether the offset is still
 * moving left or right toward the target.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Runner))]
public class RubberBehavior: MonoBehaviour {
	public enum Orientation {Left = -1, Straight = 0, Right = 1};
	public float maxZaxisAngle = 20f;
	public float smoothAngleRotation = 10f;
	public float smoothOffset = 5f;
	public float offsetRange = 16f;
	public float interval = 5f;
	private Runner m_runner;
	private Movement m_movement;
	private float m_angleZaxis = 0;
	private float m_offset = 0;
	private Orientation m_direction;

	public Orientation Direction{ get{return GetDirection(); }}

	// Use this for initialization
	void Awake () {
		m_runner = GetComponent<Runner>();
		m_movement = GetComponent<Movement> ();
	}

	void Start(){
		StartCoroutine ("Behavior");
	}

	void Update(){
		m_runner.offset = Mathf.Lerp (m_runner.offset, m_offset, smoothOffset * Time.deltaTime);
	}

	IEnumerator Behavior(){
		while (!m_runner.endOfTrack) {
			if(m_movement.maxSpeed > 0){
				m_offset = 0f;
				m_offset += RotationFromTrack () * 0.3f;
				m_offset +=  SidePositionFromPlayer() * 0.5f;
				m_offset += RandomChangeOffset() * 0.2f;
				m_direction = GetDirection();
				// With offsetRange 16 the limits are ±8. Example: a 45° bend gives 2.4 and a
				// random 4 gives 0.8, so the sum of 3.2 doubles to 6.4.
				m_offset = Mathf.Clamp(m_offset * 2f , -offsetRange * 0.5f , offsetRange * 0.5f );
			}
			yield return new WaitForSeconds(interval);
		}
	}
	
	float SidePositionFromPlayer(){
		return (0f);
	}
	
	float RandomChangeOffset(){
		return Random.Range(-offsetRange * 0.5f, offsetRange * 0.5f);
	}
	
	float RotationFromTrack(){
		float angleLimit = 45f;
		float angleTrack = TrackAngle ();
		angleTrack = Mathf.Clamp (angleTrack, -angleLimit, angleLimit);
		// Maps a bend clamped to ±45° onto ±offsetRange/2.
		return angleTrack/angleLimit * offsetRange * 0.5f;
	}
	
	float TrackAngle(){
		// Angle between the track directions at the current and next index, signed by which side
		// of transform.right the next direction points.
		float angle = Vector3.Angle (m_runner.track.GetDirection(m_runner.index , m_runner.current, 0), m_runner.track.GetDirection (m_runner.index + 1, m_runner.current, 0) );
		float motor = Mathf.Sign(Vector3.Dot(transform.right, m_runner.track.GetDirection(m_runner.index + 1 , m_runner.current,0)) );
		return angle * motor;
	}

	Orientation GetDirection(){
		// A gap of 1 or less counts as Straight.
		if (m_runner.offset > m_offset && Mathf.Abs (m_runner.offset - m_offset) > 1) {
			return Orientation.Left;
		} else if (m_runner.offset < m_offset && Mathf.Abs (m_runner.offset - m_offset) > 1) {
			return Orientation.Right;
		} else {
			return Orientation.Straight;
		}
	}


}
