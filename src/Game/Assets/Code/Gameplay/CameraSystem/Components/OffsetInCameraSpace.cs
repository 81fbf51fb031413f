/*
 * Sets the camera offset to a fixed vector turned by whichever of the camera's pitch, yaw and roll
 * are enabled, so the offset follows its orientation.
 */
using UnityEngine;

namespace Lorrorio.Gameplay.CameraSystem.Components
{
    public class OffsetInCameraSpace : CameraComponentBase
    {
        [SerializeField]
        private Vector3 _offset;
        [SerializeField]
        private bool _useYaw;
        [SerializeField]
        private bool _usePitch;
        [SerializeField]
        private bool _useRoll;
        [SerializeField]
        private bool _immediate;

        public override void UpdateComponent(float delta, bool forceImmediate)
        {
            // A disabled axis contributes zero degrees; with only yaw on at 90, an offset of
            // (1,0,0) becomes about (0,0,-1).
            Quaternion reverseRotation = Quaternion.Euler(
                _usePitch ? CameraSystem.Pitch.currentValue : 0,
                _useYaw ? CameraSystem.Yaw.currentValue : 0,
                _useRoll ? CameraSystem.Roll.currentValue : 0
            );
            Vector3 rotated = reverseRotation * _offset;
            CameraSystem.Offset.SetValue(rotated, forceImmediate ? true : _immediate);
        }
    }
}
