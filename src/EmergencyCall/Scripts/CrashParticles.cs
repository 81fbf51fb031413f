/*
 * Spawns the crash particle prefab at the given position when one is assigned, and always
 * broadcasts the sidewalk-hit sound, even without a prefab.
 */
using UnityEngine;

public class CrashParticles : MonoBehaviour {
    public GameObject particle;

    public void OnCreateParticles(Vector3 position) {
        if (particle) {
            Instantiate(particle, position, Quaternion.identity);
        }

        Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio",
                AudioPoliceEmergnecy.HittingSidewalk, null, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
