/*
 * Switches on an edge-detection effect when the promo controller reports the configured special
 * promo active for the demolition controller's type. Awake finds that controller and the camera
 * under the UI-tagged object, and Start then drops that camera's depth to 0.
 */
using UnityEngine;

public class DemolitionCameraFilter : MonoBehaviour {

    public PromoSpecial         promo;
    
    public EdgeDetectEffect     edgeEffect;
    
    DemolitionGameController    m_controller;
    
    Camera                      cam;
    
    void Awake () {
        m_controller = FindObjectOfType(typeof(DemolitionGameController)) as DemolitionGameController;
        
        GameObject uiCam = GameObject.FindGameObjectWithTag("UI");
        
        if (uiCam) {
            cam = uiCam.GetComponentInChildren<Camera>();
        }
    }

    void Start () {
        if (SingletonBehaviour<PromoController>.Instance.IsSpecialPromoActive(promo, m_controller.type)) {
            if (cam) {
                cam.depth = 0;
            }
            edgeEffect.enabled = true;
        }
    }
}
