/*
 * Lowers the camera's target yaw in proportion to the target position's x delta, so sideways
 * movement makes the camera trail.
 */
using UnityEngine;

namespace Lorrorio.Gameplay.CameraSystem.Components
{
    [AddComponentMenu("Camera System/Yaw Trail Behind (Yaw)")]
    public class YawTrailBehind : CameraComponentBase
    {
        [SerializeField]
        private bool _immediate;
        [SerializeField]
        private float _trailAmount = 10;

        public override void UpdateComponent(float delta, bool forceImmediate)
        {
            float reference = CameraSystem.TargetPosition.delta.x;
            // An x delta of 0.2 with trail 10 lowers yaw by 2.
            CameraSystem.Yaw.SetValue(CameraSystem.Yaw.targetValue - (_trailAmount * reference), forceImmediate ? true : _immediate);
        }

    }
}
