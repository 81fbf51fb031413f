/*
 * Shows whether the player is first or second by swapping a sprite each frame, and plays a
 * position-up or position-down sound when the placement changes. Updates stop once StopTimer is
 * broadcast, which freezes the final placement.
 */
using UnityEngine;

public class ShiftingBikePosition : MonoBehaviour {
    private Runner m_opponent;
    private Runner m_player;
    public UISprite positionIcon;
    private string lastName;
    private bool m_raceComplete;

    private void Start() {
        m_player = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Runner>();
        m_opponent = GameObject.FindGameObjectWithTag("Enemy").GetComponentInChildren<Runner>();

        Messenger.AddListener("StopTimer", OnRaceComplete);

        // Seeding the last sprite name here keeps the first Update from playing a sound.
        lastName = PlayerIsFirst() ? "dragPositionFirst" : "dragPositionSecond";
    }

    private void OnDestroy() {
        Messenger.RemoveListener("StopTimer", OnRaceComplete);
    }

    private void OnRaceComplete() {
        m_raceComplete = true;
    }

    private void Update() {
        if (!m_raceComplete) {
            positionIcon.spriteName = PlayerIsFirst() ? "dragPositionFirst" : "dragPositionSecond";

            // Comparing with lastName makes the sound play only on a change, not on every frame.
            if (!lastName.Equals(positionIcon.spriteName)) {
                if ("dragPositionFirst" == positionIcon.spriteName) {
                    Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio",
                        DragRaceAudio.AudioDragRace.PositionUp, null, MessengerMode.DONT_REQUIRE_LISTENER);
                } else {
                    Messenger<DragRaceAudio.AudioDragRace, string>.Broadcast("Audio",
                        DragRaceAudio.AudioDragRace.PositionDown, null, MessengerMode.DONT_REQUIRE_LISTENER);
                }

                lastName = positionIcon.spriteName;
            }
        }
    }

    private bool PlayerIsFirst() {
        // Equal distances count as first place for the player.
        return m_player.trackDistance >= m_opponent.trackDistance;
    }
}
