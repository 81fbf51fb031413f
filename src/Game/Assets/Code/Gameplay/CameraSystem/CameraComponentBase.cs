using UnityEngine;

namespace Lorrorio.Gameplay.CameraSystem
{
    /// <summary>
    /// Written from the camera-system components: a part of the camera system on the camera (or under it). Each frame
    /// the system resets its channels and calls UpdateComponent on its parts, which set the channels' values.
    /// </summary>
    public abstract class CameraComponentBase : MonoBehaviour
    {
        public CameraSystemController CameraSystem { get; private set; }

        protected virtual void Awake()
        {
            CameraSystem = GetComponentInParent<CameraSystemController>();
        }

        public abstract void UpdateComponent(float delta, bool forceImmediate);
    }
}
