/*
 * Trigger volume that auto-collects anything carrying a Collectable. On entry the item's colliders
 * are all disabled, an OnAutoCollect broadcast hands it to Collector listeners, and a UI_Audio
 * broadcast plays the stud sound.
 */
using UnityEngine;

public class AutoCollector : MonoBehaviour
{
    void Awake()
    {
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, "Collector", false);    
    }

    void OnTriggerEnter(Collider other)
    {
        Collectable collectable = other.GetComponent<Collectable>();
        if (collectable != null)
        {
            // Disabled colliders raise no further trigger events, so the item cannot re-enter this
            // or another volume while it is pulled in.
            Collider[] cols = other.gameObject.GetComponentsInChildren<Collider>();
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = false;
            }

            Messenger<Collectable>.Broadcast("OnAutoCollect", collectable, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.StudCollected, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
