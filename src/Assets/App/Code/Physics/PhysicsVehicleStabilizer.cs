/*
 * Each physics step, applies torque that turns the vehicle's up axis toward the surface normal
 * below it on the Road or Ground layers, or toward world up when nothing is hit.
 */
using UnityEngine;


public class PhysicsVehicleStabilizer : PhysicsVehicleComponent  {
	
	public Vector3 offset;
	
	public float stability = 90;
	public float speed = 700;
	
	public float smooth = 0;
	
	private Vector3 normal;

	void Start () {
		normal = Vector3.up;
	}
	
	void FixedUpdate () {
		int mask = 1 << LayerMask.NameToLayer("Road") | 1<< LayerMask.NameToLayer ("Ground");
		RaycastHit hit;
		if (Physics.Raycast (new Ray(this.transform.position + new Vector3(0, 1, 0) + transform.TransformDirection (offset), Vector3.down), out hit, Mathf.Infinity, mask)) {
			// A smooth value of 0 snaps to the hit normal; otherwise the normal eases toward it.
			normal = (smooth != 0 ? Vector3.Lerp (normal, hit.normal, Time.fixedDeltaTime * smooth) : hit.normal);
		} else
			normal = Vector3.up;
		
		// Predicts where up will point after the current spin, scaled by stability/speed, so the
		// torque damps the motion before it overshoots.
		Vector3 rot = Quaternion.AngleAxis (rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * stability / speed, rigidbody.angularVelocity) * transform.up;
		Vector3 torque = transform.InverseTransformDirection(Vector3.Cross (rot, normal));
		rigidbody.AddRelativeTorque (torque * speed * speed);
	}
	
}
