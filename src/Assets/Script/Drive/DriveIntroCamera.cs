/*
 * Plays an intro camera move, then hands over to CameraFollow, which Start disables. The camera
 * begins ahead of startNode along the follow target's forward and moves along that forward each
 * physics step. It then holds at startNode for delay seconds and eases toward CameraFollow's
 * target position for countdown seconds, before enabling CameraFollow and destroying this
 * component. SetState resets the per-state timer m_time.
 */
using UnityEngine;
using System.Collections;

public class DriveIntroCamera : MonoBehaviour {

	/// <summary>
	/// 0 = not defined,
	/// 1 = in transit, fall back
	/// 2 = driving with player,
	/// 3 = transition to game camera,
	/// 4 = the end
	/// </summary>
	public enum State {
		WaitForStart,
		DriveAhead,
		DriveWith,
		TransitionToFollow,
		Complete
	}

	public Transform startNode;
	public Transform lookAtTarget;
	private CameraFollow m_follow;
	private State m_state;
	private float m_time;
	public float delay = 2.0f;
	public float countdown = 3.0f;
	public float lookAhead = 15.0f;
	private float m_lastDistance = Mathf.Infinity;
	/// <summary>
	/// Camera offset from startNode, carried between steps so each blend starts from where the last
	/// one left off.
	/// </summary>
	private Vector3 m_relativePosition = Vector3.zero;

	void Start() {
		m_follow = gameObject.GetComponent<CameraFollow>();
		m_follow.enabled = false;

		transform.position = startNode.position;
		transform.rotation = Quaternion.LookRotation(lookAtTarget.position - startNode.position);
		transform.position += m_follow.target.forward * lookAhead;

		SetState(State.DriveAhead);
	}
	
	void FixedUpdate() {
		UpdateState();
	}

	private void SetState(State state, float delay = 0) {
		if (delay > 0)
			StartCoroutine(SetStateAfterSeconds(state, delay));
		else {
			m_state = state;
			m_time = 0;
		}

		// Broadcast at call time, even when a delay defers the state change itself.
		if (state == State.TransitionToFollow)
			Messenger<float>.Broadcast("StartCountdown", countdown, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	IEnumerator SetStateAfterSeconds(State state, float delay) {
		yield return new WaitForSeconds(delay);

		m_state = state;
		m_time = 0;
	}
	
	private void UpdateState() {
		switch(m_state) {
			case State.DriveAhead:
				transform.Translate(m_follow.target.forward * lookAhead * Time.fixedDeltaTime, Space.World);
				Vector3 newPosition = transform.position;
				// Closes 20 * fixedDeltaTime of the height gap per step, e.g. 40% of it at a 0.02
				// s step.
				newPosition.y = Mathf.Lerp(transform.position.y, startNode.position.y, 20 * Time.fixedDeltaTime);
				transform.position = newPosition;

				float dist = Vector3.Distance(transform.position, startNode.position);

				// Switches only when the camera is within 5 units of startNode and farther away
				// than on the previous step; m_lastDistance starts at Infinity, so the first step
				// cannot switch.
				if (dist > m_lastDistance && dist < 5.0f)
				{
					SetState(State.DriveWith);
					// Runs DriveWith in the same step, so the camera snaps to startNode at once.
					UpdateState();
				}

				m_lastDistance = dist;
				break;
			case State.DriveWith:
				m_time += Time.fixedDeltaTime;
				transform.position = new Vector3(startNode.position.x, startNode.position.y, startNode.position.z);

				if (m_time >= delay)
				{
					ArrowOrientation camerafx = (ArrowOrientation)FindObjectOfType(typeof(ArrowOrientation));
					if (camerafx)
						camerafx.update = true;

					SetState(State.TransitionToFollow);
				}
				break;
			case State.TransitionToFollow:
				m_time += Time.fixedDeltaTime;

				if (m_time < countdown) {

					Vector3 targetLook = m_follow.GetTargetPosition();
					// Since m_time stays below countdown, the blend factor stays under 1/3; with
					// countdown 3 and m_time 1.5 it is 1/6, applied afresh from the new offset
					// each step.
					transform.position = Vector3.Slerp(startNode.position + m_relativePosition, targetLook, m_time / (countdown * 3));
					m_relativePosition = transform.position - startNode.position;

					lookAtTarget.position = Vector3.Lerp(lookAtTarget.position, m_follow.target.position, m_time / (countdown * 3));

					transform.LookAt(lookAtTarget.position);

				} else {
					SetState(State.Complete);
					m_follow.enabled = true;
					Messenger.Broadcast("StartTimer");
					Messenger.Broadcast("CompleteDriveIntro", MessengerMode.DONT_REQUIRE_LISTENER);
					Destroy(this);
				}
				break;
		default:
			break;
		}
	}
}
