/*
 * Each physics step, finds the road under the vehicle and rotates the yaw by the correction angles
 * the road returns for turnRange. Unless reverse is set, it sends Reset when the vehicle faces
 * more than 120° away from the road's reset direction. When a SlicedTrack is assigned, it also
 * finds the nearest track point and eases targetDirection toward that segment's direction. It then
 * clamps the yaw to within half of turnRange of that target. targetDirection and road expose the
 * latest results.
 */
using UnityEngine;


public class PhysicsVehicleRoadController : PhysicsVehicleComponent {
	private Vector3 m_targetDirection;
	private DirectionalRoad m_road;
	
	private int m_mask;
	
	public float turnRange = 105f;

	public SlicedTrack track;

	public bool reverse;

	public Vector3 targetDirection {
		get {
			return m_targetDirection;
		}
	}

	public DirectionalRoad road {
		get {
			return m_road;
		}
	}

	// Use this for initialization
	void Awake () {
		m_mask = 1 << LayerMask.NameToLayer ("Road");	
	}
	
	void FixedUpdate () {



		Vector3 pos = transform.position + new Vector3 (0, 1f + 0.5f, 0);
		RaycastHit hit;
		// The ray starts one unit up and is limited to the Road layer mask cached in Awake.
		if(Physics.Raycast( new Ray(transform.position + new Vector3(0, 1, 0), Vector3.down), out hit, Mathf.Infinity, m_mask)) {
			m_road = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
			if(null != road) {

				m_targetDirection = road.GetDirection();
				float angle = MathUtil.Angle360(transform.forward);
				float left = m_road.GetAngleFromLeft( transform, turnRange);
				float right = m_road.GetAngleFromRight( transform, turnRange);
			
				if(left > 0) {
					transform.Rotate( new Vector3(0, left, 0) );
				} else if(right < 0) {
					transform.Rotate( new Vector3(0, right, 0) );
				}

				if(!reverse) {
					if(Vector3.Dot(road.GetResetDirection(), transform.forward) < -0.5) {
						SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}


		if(track) {
			int index = 0;
			float distanceResult = Mathf.Infinity;
			// Only the first track.segments entries of points are searched; the loop keeps the
			// index of the closest one.
			for(int i = 0; i < track.segments; i++) {
				float distance =Vector3.Distance(transform.position, track.points[i]);
				if(distance < distanceResult) {
					index = i;
					distanceResult = distance;
				}
			}

			// Target direction
			m_targetDirection = Vector3.Lerp(m_targetDirection, track.GetDirection(index, 0f, 0f), 2f * Time.fixedDeltaTime);

			// Target angle
			Vector3 forward = transform.forward;
			// Flattening the forward keeps the angle a pure yaw angle.
			forward.y=0.0F;
			float angle = MathUtil.Angle360(forward);
			// With the signed angle s and turnRange 105, left is s - 52.5 and right is s + 52.5.
			// For s = 70, left is 17.5, so the vehicle turns 17.5° and the target lands on the
			// window's edge. For s = -60, right is -7.5. Inside ±52.5 nothing changes.
			float left = MathUtil.SignedAngle(forward, m_targetDirection , Vector3.up) - turnRange * 0.5f;
			float right = MathUtil.SignedAngle(forward, m_targetDirection, Vector3.up) + turnRange * 0.5f;


			if(left > 0) {
				transform.Rotate( new Vector3(0, left, 0) );
			} else if(right < 0) {
				transform.Rotate( new Vector3(0, right, 0) );
			}
		}
	}
}
