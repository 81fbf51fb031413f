using UnityEngine;

/// <summary>
/// Broadcasts a message when the specified trigger condition is met for the specified object.
/// The object is optional and not required.
/// 
/// This is great for level design prototyping to enable the level designer to easily set triggers at specific events.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class BroadCastMessageOnTrigger : MonoBehaviour {
    /// <summary>
    /// Only the callback matching this choice broadcasts; the other two do nothing.
    /// </summary>
    public enum Trigger { Enter, Stay, Exit }
        
    public Trigger triggerType = Trigger.Enter;
    public string objTag = string.Empty;
    public string nameFonction = string.Empty;

    void OnTriggerEnter (Collider other) {
        if (triggerType == Trigger.Enter) {
            // An empty tag matches any collider; otherwise only colliders with that tag broadcast.
            // Broadcasting does not fail when nobody listens.
            if (string.IsNullOrEmpty(objTag)) {
                Messenger.Broadcast(nameFonction, MessengerMode.DONT_REQUIRE_LISTENER);
            } else if (other.CompareTag(objTag)) {
                Messenger.Broadcast(nameFonction, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    /// <summary>
    /// Stay runs every physics step while the collider remains inside, so a Stay trigger broadcasts
    /// repeatedly.
    /// </summary>
    void OnTriggerStay (Collider other) {
        if (triggerType == Trigger.Stay) {
            if (string.IsNullOrEmpty(objTag)) {
                Messenger.Broadcast(nameFonction, MessengerMode.DONT_REQUIRE_LISTENER);
            } else if (other.CompareTag(objTag)) {
                Messenger.Broadcast(nameFonction, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    void OnTriggerExit (Collider other) {
        if (triggerType == Trigger.Exit) {
            if (string.IsNullOrEmpty(objTag)) {
                Messenger.Broadcast(nameFonction, MessengerMode.DONT_REQUIRE_LISTENER);
            } else if (other.CompareTag(objTag)) {
                Messenger.Broadcast(nameFonction, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }
}
