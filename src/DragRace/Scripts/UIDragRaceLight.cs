/*
 * Sets one shift light's sprite from broadcast messages; each light responds only to messages that
 * name its index.
 */
using UnityEngine;

public class UIDragRaceLight : MonoBehaviour {
    public int index;
    private UISprite m_sprite;

    private void Awake() {
        Messenger<int, bool>.AddListener("ENABLE_STUNT_LIGHT", EnableLight);
        Messenger.AddListener("LATE_STUNT_LIGHT", TooLateLight);
        m_sprite = GetComponent<UISprite>();
    }

    private void OnDestroy() {
        Messenger<int, bool>.RemoveListener("ENABLE_STUNT_LIGHT", EnableLight);
        Messenger.RemoveListener("LATE_STUNT_LIGHT", TooLateLight);
    }

    private void TooLateLight() {
        // Only light 2 turns red when a shift is late.
        if (index == 2) {
            m_sprite.spriteName = "gearLightRed";
        }
    }

    private void EnableLight(int pIndex, bool pEnabled) {
        if (pIndex == index) {
            if (pEnabled) {
                // When switched on, light 2 shows green and every other index shows red; switching
                // off shows the off sprite.
                if (index == 2) {
                    m_sprite.spriteName = "gearLightGreen";
                } else {
                    m_sprite.spriteName = "gearLightRed";
                }
            } else {
                m_sprite.spriteName = "gearLightOff";
            }
        }
    }
}
