using UnityEngine;

namespace Lorrorio.Gameplay.CameraSystem
{
    /// <summary>
    /// An angle channel of the camera system (pitch, yaw, roll): the value asked (targetValue) and the value the camera
    /// has (currentValue), which follows it smoothly unless set immediately.
    /// </summary>
    public class CameraFloatValue
    {
        public float currentValue;
        public float targetValue;

        public void SetValue(float value, bool immediate)
        {
            targetValue = value;
            if (immediate)
            {
                currentValue = value;
            }
        }

        public void Step(float t)
        {
            currentValue = Mathf.LerpAngle(currentValue, targetValue, t);
        }
    }
}
