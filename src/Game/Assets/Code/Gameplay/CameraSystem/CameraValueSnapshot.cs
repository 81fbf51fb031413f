using UnityEngine;

namespace Lorrorio.Gameplay.CameraSystem
{
    /// <summary>
    /// Written from its caller (GrabCameraValuesSnapshot): a copy of the camera system's current values.
    /// </summary>
    public class CameraValueSnapshot
    {
        public float Pitch;
        public float Yaw;
        public float Roll;
        public Vector3 Offset;
        public Vector3 TargetPosition;

        public CameraValueSnapshot(CameraSystemController system)
        {
            UpdateSnapshot(system);
        }

        public void UpdateSnapshot(CameraSystemController system)
        {
            Pitch = system.Pitch.currentValue;
            Yaw = system.Yaw.currentValue;
            Roll = system.Roll.currentValue;
            Offset = system.Offset.currentValue;
            TargetPosition = system.TargetPosition.currentValue;
        }
    }
}
