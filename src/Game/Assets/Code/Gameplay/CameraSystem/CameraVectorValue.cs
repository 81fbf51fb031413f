using UnityEngine;

namespace Lorrorio.Gameplay.CameraSystem
{
    /// <summary>
    /// A position channel of the camera system (the offset, the target's position): the value asked (targetValue), the
    /// value the camera has (currentValue), which follows it smoothly unless set immediately, and how far the last
    /// immediate setting moved it (delta).
    /// </summary>
    public class CameraVectorValue
    {
        public Vector3 currentValue;
        public Vector3 targetValue;
        public Vector3 delta;

        public void SetValue(Vector3 value, bool immediate)
        {
            targetValue = value;
            if (immediate)
            {
                delta = value - currentValue;
                currentValue = value;
            }
        }

        public void Step(float t)
        {
            currentValue = Vector3.Lerp(currentValue, targetValue, t);
        }
    }
}
