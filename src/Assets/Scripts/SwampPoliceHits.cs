/*
 * Reports this object's collisions and trigger contacts to the audio layer. On entry it sends the
 * Hit sound with the name of the hits value as qualifier; on exit it sends "Stop", which ends the
 * mud loop in SwampPoliceAudio.
 */
using UnityEngine;

public class SwampPoliceHits : MonoBehaviour 
{
    public enum Hits
    {
        Island,
        Mud,
        WaterPlants,
        Obstacles,
    }
    /// <summary>
    /// Set per object in the Inspector. Its enum name, such as "Mud", is the string that
    /// SwampPoliceAudio matches against.
    /// </summary>
    public Hits hits;

    private void OnCollisionEnter(Collision collision)
    {
        // DONT_REQUIRE_LISTENER lets the broadcast go out even when no audio handler is
        // registered.
        Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, hits.ToString(), MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnCollisionExit(Collision collision)
    {
        Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
    }
    private void OnTriggerEnter(Collider other)
    {
        Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, hits.ToString(), MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnTriggerExit(Collider other)
    {
        Messenger<SwampPoliceAudio.AudioSwampPolice, string>.Broadcast("Audio", SwampPoliceAudio.AudioSwampPolice.Hit, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
