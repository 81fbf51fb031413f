/*
 * Caches the child UICamera and this object's Camera in Awake, so input and rendering can be
 * switched on or off separately; a missing one is skipped.
 */
using UnityEngine;

public class UICameraEnableDisable : MonoBehaviour
{
    private UICamera m_uiCamera;
    private Camera m_camera;
    private bool fallback;

    private void Awake()
    {
        m_uiCamera = base.gameObject.GetComponentInChildren<UICamera>();
        m_camera = base.gameObject.GetComponent<Camera>();
    }

    private void SetInputEnabled(bool b)
    {
        if (null != m_uiCamera)
        {
            m_uiCamera.enabled = b;
        }
    }

    private void SetCameraEnabled(bool b)
    {
        if (null != m_camera)
        {
            m_camera.enabled = b;
        }
    }

}
