/*
 * Moves the camera to preset viewpoints for the demolition phases. SetState picks the
 * building-tagged or player-tagged object together with an offset vector. It then starts a
 * coroutine that, over about one second, slerps the camera from its current pose to the viewpoint
 * while turning it toward a point above the target.
 */
using UnityEngine;
using System.Collections;

public class DemolitionCamera : MonoBehaviour {
    
    GameObject          m_player;
    GameObject          m_building;
    
    Transform           m_target;
    
    CameraState         m_state;
    
    /// <summary>
    /// Each vector holds x as the distance along the target's forward, y as the height, and z as
    /// the yaw in degrees around world up, applied to the forward offset.
    /// </summary>
    public Vector3      selectionPointCam = new Vector3(-20, 8, 0);
    public Vector3      focusRotationCam = new Vector3(13, 4, 45);
    
    public Vector3      demolitionBallCam = new Vector3(-20, 8, 0);
    
    Vector3             m_parameters = Vector3.zero;
    
    float               m_time;

    public enum CameraState {
        SelectionPoint,
        FocusRotation,
        Demolition
    }
    
    void Awake () {
        m_player = GameObject.FindGameObjectWithTag("Player");
        m_building = GameObject.FindGameObjectWithTag("Building");
    }
    
    public void SetState(CameraState state) {
        m_state = state;
        ProgressState();
    }
    
    void Start () {
    
    }
    
    void ProgressState () {
        switch(m_state) {
            case CameraState.SelectionPoint:
                FocusCam(m_building, selectionPointCam);
                break;
            case CameraState.FocusRotation:
                FocusCam(m_player, focusRotationCam);
                break;
            case CameraState.Demolition:
                FocusCam(m_building, demolitionBallCam);
                break;
        }
    }
    
    void FocusCam (GameObject obj, Vector3 parameters) {
        m_target = obj.transform;
        m_parameters = parameters;
        StartCoroutine("Focus");
    }
    
    IEnumerator Focus () {
        Vector3 pos = transform.position;
        // For example (-20, 8, 0) puts the camera 20 units behind the target along its forward and
        // 8 up, with no yaw.
        Vector3 target = m_target.position + Vector3.up * m_parameters.y + Quaternion.AngleAxis(m_parameters.z, Vector3.up) * (m_parameters.x * m_target.forward);
        Quaternion rot = transform.rotation;
        
        m_time = 0.0f;
        
        while (m_time < 1.0f) {
            // m_time advances by frame time, so the move takes about one second. The final step
            // may pass 1, but both Slerps clamp their t.
            m_time += Time.deltaTime;
            
            transform.position = Vector3.Slerp (pos, target, m_time);
            transform.rotation = Quaternion.Slerp (rot, Quaternion.LookRotation (m_target.position + Vector3.up * m_parameters.y - target), m_time);
            
            yield return 0;
        }
    }
}
