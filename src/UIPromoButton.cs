/*
 * Opens and closes a promo screen. A click activates uiPromo and turns off the main camera, the UI
 * camera, its UICamera component and the UIRoot's parent panel; OnClickBack reverses every step.
 * In the lite build the button deactivates itself in Awake and caches nothing.
 */
using UnityEngine;

public class UIPromoButton : MonoBehaviour {
    GameObject m_mainCamera;
    Camera m_uiCamera;
    UICamera m_uiCameraComponent;
    UIPanel m_uiPanel;

    public GameObject uiPromo;

    void Awake() {
        if (GameController.IsLite()) {
            gameObject.SetActive(false);
        }
        else {
            m_mainCamera = Camera.main.gameObject;
            GameObject ui = GameObject.FindWithTag("UIRoot");
            if (ui) {
                m_uiCamera = ui.GetComponentInChildren<Camera>();
                m_uiCameraComponent = ui.GetComponentInChildren<UICamera>();
                // Searches upward from the UIRoot object for the panel that EnablePromo disables
                // while the promo is open.
                m_uiPanel = NGUITools.FindInParents<UIPanel>(ui);
            }

            // Falls back to a scene object named "UI Promo". GameObject.Find only returns active
            // objects, so an inactive promo is not found this way.
            if (uiPromo == null)
                uiPromo = GameObject.Find("UI Promo");
        }
    }

    void OnClick() {
        EnablePromo(true);
    }

    public void OnClickBack() {
        EnablePromo(false);
    }

    void EnablePromo(bool enabled) {
        if (null != uiPromo) {
            uiPromo.SetActive(enabled);
            NGUITools.SetActive(uiPromo, enabled);
            UIPanel panel = NGUITools.FindInParents<UIPanel>(uiPromo);
            if (panel != null)
                panel.Refresh();

            if (null != m_mainCamera) {
                m_mainCamera.SetActive(!enabled);
            }

            if (null != m_uiCamera) {
                m_uiCamera.enabled = !enabled;
            }

            if (null != m_uiCameraComponent) {
                m_uiCameraComponent.enabled = !enabled;
            }

            if (null != m_uiPanel) {
                m_uiPanel.enabled = !enabled;
                m_uiPanel.Refresh();
            }
        }
    }
}
