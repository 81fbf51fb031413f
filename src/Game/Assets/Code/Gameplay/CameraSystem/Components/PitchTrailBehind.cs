/*
 * Lowers the camera's target pitch in proportion to the target position's forward delta, so the
 * camera lags behind forward movement.
 */
using UnityEngine;

namespace Lorrorio.Gameplay.CameraSystem.Components
{
    [AddComponentMenu("Camera System/Pitch Trail Behind (Pitch)")]
    public class PitchTrailBehind : CameraComponentBase
    {
        [SerializeField]
        private bool _immediate;
        [SerializeField]
        private float _trailAmount = 10;
        [SerializeField]
        private bool _useCameraSpace = true;

        public override void UpdateComponent(float delta, bool forceImmediate)
        {
            float reference = 0;
            if (_useCameraSpace)
            {
                // Undoing the yaw makes z mean movement along the camera's heading rather than the
                // world z axis.
                reference = (Quaternion.Euler(0, -this.CameraSystem.Yaw.currentValue, 0)*   CameraSystem.TargetPosition.delta).z;
            }
            else
            {
                reference = CameraSystem.TargetPosition.delta.z;
            }

            // With trail 10 and z 0.5, the pitch target drops by 5 degrees.
            CameraSystem.Pitch.SetValue(CameraSystem.Pitch.targetValue - (_trailAmount * reference), forceImmediate ? true : _immediate);

        }

    }
}
