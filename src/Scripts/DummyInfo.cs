/*
 * Records the object's world position and rotation at Awake in public fields.
 */
using UnityEngine;

public class DummyInfo : MonoBehaviour
{
    public Vector3  initPos;
    public Quaternion initRot;

    void Awake()
    {
        initPos = transform.position;
        initRot = transform.rotation;
    }
}
