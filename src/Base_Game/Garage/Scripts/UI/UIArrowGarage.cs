/*
 * Arrow button that steps the garage platform carousel by val and turns it by angle.
 */
using UnityEngine;

public class UIArrowGarage : MonoBehaviour
{
    public GameObject platform;
    public int val = 1;
    public float angle = 120f;

    void Awake()
    {
        // Falls back to the scene's GarageCirclePlatform when no platform is assigned.
        if(platform == null)
        {
            GarageCirclePlatform circlePlatform = GameObject.FindObjectOfType(typeof(GarageCirclePlatform)) as GarageCirclePlatform;
            platform = circlePlatform.gameObject;
        }
    }

    public void OnClick()
    {
        Messenger<GarageAudio.Audio, string>.Broadcast("GarageAudio", GarageAudio.Audio.Rotation, null, MessengerMode.DONT_REQUIRE_LISTENER);
        // ChangePosition must be sent before OnMoveAtAngle, because the latter marks a step as
        // running and the index only changes when none runs.
        platform.SendMessage("ChangePosition", val, SendMessageOptions.DontRequireReceiver);
        platform.SendMessage("OnMoveAtAngle", angle, SendMessageOptions.DontRequireReceiver);
		Messenger.Broadcast("StopInteraction", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void Enabled(bool e)
    {
        // Greys the arrow and disables its collider when e is false.
        gameObject.SetColor(e ? Color.white : Color.gray);
        collider.enabled = e;        
    }
}
