using UnityEngine;

namespace Minigame.FireHelicopter
{
    /// <summary>
    /// Moves the helicopter on XZ from input and turns it toward its travel direction. It also
    /// tilts and bobs the model child on its own.
    /// </summary>
    public class Movement : MonoBehaviour {

        [SerializeField]                                            // The speed of the helicopter
        private float											m_speed = 20.0f;
		[SerializeField]
		private float											m_speedMultiplier = 1.0f;
        [SerializeField]
        private float                                           m_rotationSmooth = 5.0f;

        [SerializeField]
        private float                                           m_xAxisTilt = 15.0f;				// The grade of tilt on the movement on the x-axis
        [SerializeField]
        private float                                           m_yAxisTilt = 15.0f;				// The grade of tilt on the movement on the y-axis
        [SerializeField]
        private float                                           m_tiltSmooth = 20.0f;				// The smoothness of rotation 
        [SerializeField]
        private Transform                                       m_model;                            // The transform of the model, this allows us to tilt and apply other model animations independently to the 
                                                                                                    // movement of the box collider
        [SerializeField]
        private float                                           m_upDownFrequency = 5.0f;
        [SerializeField]
        private float                                           m_upDownRange = 0.5f;

        private float                                           m_animationPhase;

        private InputManager                                    m_input;

        void Start () {
            m_input = FindObjectOfType(typeof(InputManager)) as InputManager;
        }

        void FixedUpdate () {
            // Disabled input counts as no input. The helicopter halts but the model keeps bobbing.
            float v = m_input.Enabled ? m_input.GetVerticalInput() : 0;
            float h = m_input.Enabled ? m_input.GetHorizontalInput() : 0;

            // Manipulate vector to so that the forward in hammerspace is up along the vector (1, 1)
            Vector3 direction = Quaternion.AngleAxis(45, Vector3.up) * (new Vector3(h, 0, v));
            
            // Saturate the sqrMagnitude at 1
            float sqrMagnitude = direction.sqrMagnitude;
            // Speed follows the squared stick length. Half stick gives 0.25 speed, and a full
            // diagonal (sqrMagnitude 2) is capped at 1.
            sqrMagnitude = Mathf.Min(1.0f, sqrMagnitude);

            // normalize the direction vector but apply the saturated magnitude
            direction = direction.normalized * sqrMagnitude;
			// At speed 20 with multiplier 0.5, the helicopter moves 10 units/s.
			transform.position += direction * m_speed * m_speedMultiplier * Time.fixedDeltaTime;

            // The threshold keeps LookRotation away from a zero vector and holds the heading when
            // idle.
            if (direction.sqrMagnitude > 0.01f)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), m_rotationSmooth * Time.fixedDeltaTime);
            }

            // Get the tilt of the forward in terms of the set grade, scaled by the magnitude of the axis
            float x = Vector3.Dot(transform.forward, direction.normalized) * direction.magnitude * m_xAxisTilt;

            // Get the tilt of the upwards vector in terms of the set grade, scaled by the magnitude of the axis and the direction of travel
            float y = (Vector3.Angle(transform.forward, direction.normalized) / 180.0f) * m_yAxisTilt * Lorrorio.Core.Math.AngleDirection(transform.forward, direction, Vector3.up) * -1;

            // Create the rotation and apply it as an asymptotic interpolation 
            Quaternion localRotation = Quaternion.AngleAxis (x, Vector3.right) * Quaternion.AngleAxis (y, Vector3.forward);
            // With no input the direction is zero and normalized gives zero, so both tilts ease
            // back to 0.
            m_model.localRotation = Quaternion.Slerp (m_model.localRotation, localRotation, Time.fixedDeltaTime * m_tiltSmooth);

            m_animationPhase += Time.fixedDeltaTime * m_upDownFrequency;
            // Wrapping at 2π keeps the phase small. At frequency 5, one bob lasts about 1.26 s.
            if (m_animationPhase >= Mathf.PI * 2)
                m_animationPhase -= Mathf.PI * 2;

            // Fixes the model at local x 0 and z -1. Only y bobs.
            m_model.transform.localPosition = new Vector3(0, Mathf.Sin(m_animationPhase) * m_upDownRange, -1);
        }

        /// <summary>
        /// The value lasts until set again. Passing 1 restores normal speed.
        /// </summary>
        public void SetSpeedMultipler(float multiplier)
        {
			m_speedMultiplier = multiplier;
        }
    }
}
