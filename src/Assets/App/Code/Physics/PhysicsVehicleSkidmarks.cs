/*
 * Each physics step, measures how fast each selected wheel slides sideways at its ground contact.
 * Above the threshold it adds a skidmark through the scene's SkidmarkController, keeping a
 * per-wheel index so strips continue. An index of -1 ends the strip. The mark intensity picks a
 * new target between 0.2 and 0.6 every 200 frames and eases toward it.
 */
using UnityEngine;

public class PhysicsVehicleSkidmarks : PhysicsVehicleComponent {
	
	private SkidmarkController m_controller;
	/// <summary>
	/// One entry per wheel, holding the index AddSkidmark returned so the next mark joins the same
	/// strip.
	/// </summary>
	private int[] m_skidmarkIndex;
	
	public float threshold = 2.5f;
	
	public bool frontWheels = true;
	public bool rearWheels = true;
	
	private float skidGroundSpeed = 0;
	
	/// <summary>
	/// Returns the slip amount of the last grounded wheel processed, not the intensity field.
	/// </summary>
	public float Intensity {
		get {
			return skidGroundSpeed;
		}
	}
	
	private float intensity = 0.1f;
	private float targetIntensity = 0.1f;

	void Awake () {
	
		m_controller = FindObjectOfType ( typeof (SkidmarkController)) as SkidmarkController;	
	}

	void Start () {
		m_skidmarkIndex = new int[vehicle.wheels.Length];
	}
	
	void FixedUpdate () {
		
		int i = 0;
		
		// Assumes the first frontWheels.Length entries of wheels are the front wheels.
		if (frontWheels) {
			for (; i < vehicle.frontWheels.Length; i++)
				UpdateSkidmark (vehicle.wheels[i].collider, ref m_skidmarkIndex[i]);
		}
		
		if (rearWheels) {
			i = vehicle.frontWheels.Length;
			
			for (; i < vehicle.wheels.Length; i++)
				UpdateSkidmark (vehicle.wheels[i].collider, ref m_skidmarkIndex[i]);
		}
		
		if (Time.frameCount % 200 == 0) {
			targetIntensity = Random.Range (0.2f, 0.6f);
		}
		
		intensity = Mathf.Lerp(intensity, targetIntensity, Time.fixedDeltaTime * 3f);
	}
	
	void UpdateSkidmark (WheelCollider wheelCollider, ref int index) {
	
		WheelHit hit;
		hit = new WheelHit();
		if (wheelCollider.GetGroundHit (out hit)) {
			
			Vector3 localVelo = base.rigidbody.GetPointVelocity(hit.point);
			Vector3 rotVelo = wheelCollider.transform.InverseTransformDirection(localVelo);

			// Sideways speed in the wheel's frame minus the threshold; 4 units per second with a
			// threshold of 2.5 gives 1.5.
			skidGroundSpeed = Mathf.Abs(rotVelo.x) - threshold;

			if (skidGroundSpeed > 0) {
				// Alpha is the slip times the intensity times the suspension load fraction,
				// clamped to 0 to 1. For example, 1.5 × 0.4 × 0.5 gives 0.3.
				float alpha = skidGroundSpeed * intensity * Mathf.Clamp01(hit.force / wheelCollider.suspensionSpring.spring);
				// The mark is placed two physics steps ahead along the contact velocity, with a
				// width of 0.275.
				index = m_controller.AddSkidmark (hit.point + (localVelo * Time.fixedDeltaTime * 2), wheelCollider.transform.up, 0.275f, alpha, index);
			} else
				index = -1;

		} else
			index = -1;
	}
}
