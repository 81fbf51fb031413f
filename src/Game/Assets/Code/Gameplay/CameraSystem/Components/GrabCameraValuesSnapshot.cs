/*
 * Keeps a snapshot of the camera system's values, creating it on the first update and refreshing
 * that same object on later updates.
 */
namespace Lorrorio.Gameplay.CameraSystem.Components
{
    public class GrabCameraValuesSnapshot : CameraComponentBase
    {
        public CameraValueSnapshot Snapshot { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // Runs once here, so Snapshot is non-null as soon as Awake finishes.
            UpdateComponent(0.0f, false);
        }

        public override void UpdateComponent(float delta, bool forceImmediate)
        {
            if (Snapshot == null)
            {
                Snapshot = new CameraValueSnapshot(this.CameraSystem);
            }
            else
            {
                Snapshot.UpdateSnapshot(this.CameraSystem);
            }
        }
    }
}
