using UnityEngine;

namespace Lorrorio.Gameplay.CameraSystem
{
    /// <summary>
    /// The camera system under the camera components: each frame it takes the target's position (its delta is how far
    /// the target moved), sets pitch, yaw and roll back to the inspector's angles and the offset to none, lets each
    /// component change them, and places the camera distance behind the target plus the offset, turned by the angles.
    /// The current values follow the asked ones at smooth per second.
    /// </summary>
    public class CameraSystemController : MonoBehaviour
    {
        public Transform target;
        public float distance = 10f;
        public float pitch = 20f;
        public float yaw = 0f;
        public float roll = 0f;
        public float smooth = 5f;

        public CameraFloatValue Pitch = new CameraFloatValue();
        public CameraFloatValue Yaw = new CameraFloatValue();
        public CameraFloatValue Roll = new CameraFloatValue();
        public CameraVectorValue Offset = new CameraVectorValue();
        public CameraVectorValue TargetPosition = new CameraVectorValue();

        private CameraComponentBase[] m_components;

        void Start()
        {
            m_components = GetComponentsInChildren<CameraComponentBase>();
            if (target != null)
            {
                TargetPosition.currentValue = target.position;
            }
            UpdateSystem(0f, true);
        }

        void LateUpdate()
        {
            UpdateSystem(Time.deltaTime, false);
        }

        void UpdateSystem(float delta, bool forceImmediate)
        {
            if (target == null)
            {
                return;
            }

            TargetPosition.SetValue(target.position, true);
            Pitch.targetValue = pitch;
            Yaw.targetValue = yaw;
            Roll.targetValue = roll;
            Offset.targetValue = Vector3.zero;

            for (int i = 0; i < m_components.Length; i++)
            {
                if (m_components[i] && m_components[i].enabled)
                {
                    m_components[i].UpdateComponent(delta, forceImmediate);
                }
            }

            float t = forceImmediate ? 1f : Mathf.Clamp01(smooth * delta);
            Pitch.Step(t);
            Yaw.Step(t);
            Roll.Step(t);
            Offset.Step(t);

            Quaternion rotation = Quaternion.Euler(Pitch.currentValue, Yaw.currentValue, Roll.currentValue);
            transform.rotation = rotation;
            transform.position = TargetPosition.currentValue + Offset.currentValue - rotation * Vector3.forward * distance;
        }
    }
}
