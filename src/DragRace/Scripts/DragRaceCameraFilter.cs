/*
 * Turns on the camera's motion blur at start when the given special promo is active for this
 * scene's minigame type; the controller is looked up in Awake so that Start can read its type.
 */
using UnityEngine;

public class DragRaceCameraFilter : MonoBehaviour {
    public PromoSpecial promo;
    public MotionBlur motionBlur;
    private DragRaceGameController m_controller;

    private void Awake() {
        m_controller = FindObjectOfType(typeof(DragRaceGameController)) as DragRaceGameController;
    }

    private void Start() {
        if (SingletonBehaviour<PromoController>.Instance.IsSpecialPromoActive(promo, m_controller.type)) {
            motionBlur.enabled = true;
        }
    }
}
