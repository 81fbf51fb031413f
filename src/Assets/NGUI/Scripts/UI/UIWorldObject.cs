/*
 * Keeps this world object over a UI element. Each LateUpdate projects uiObject through its UI
 * camera into viewport space, casts the main camera's ray through that point, and places this
 * object distance units along it, facing the main camera. Awake finds uiObject by tag when none is
 * assigned and takes the Camera from its parents.
 */
using UnityEngine;

public class UIWorldObject : MonoBehaviour {
    public string uiObjectTag = string.Empty;
    public GameObject uiObject;
    public float distance = 8f;
       
    Camera m_uiCamera;

    #region Monobehaviour
        
    void Awake()
    {
        if (null == uiObject)
        {
            uiObject = GameObject.FindWithTag(uiObjectTag);
        }
        if (null != uiObject)
        {
            m_uiCamera = uiObject.GetComponentInParents<Camera>();
        }
    }

    void LateUpdate()
    {
        if (uiObject != null && Camera.main != null)
        {
            Vector3 v = m_uiCamera.WorldToViewportPoint(uiObject.transform.position);
            Ray r = Camera.main.ViewportPointToRay(v);
            transform.position = r.origin + r.direction * distance;
            transform.LookAt(Camera.main.transform);
        }
    }
    #endregion Monobehaviour
}
