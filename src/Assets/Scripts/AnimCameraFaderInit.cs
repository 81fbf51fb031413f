/*
 * Sets a child mesh's "_GrabpassAlpha" material value to zero on start, and again after a
 * "SkipCinematic" message once one "AnimationFader" message has arrived for each
 * AnimationCameraFader on this object.
 */
using UnityEngine;

public class AnimCameraFaderInit : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("SkipCinematic", OnSkipCinematic);
        Messenger.AddListener("AnimationFader", FaderCounter);
        m_meshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
        AnimationCameraFader[] faders = gameObject.GetComponents<AnimationCameraFader>();
        count = faders.Length;
    }

    void Start()
    {
        m_meshRenderer.material.SetFloat("_GrabpassAlpha", 0);
    }

    void OnSkipCinematic()
    {
        StartCoroutine("Reset");
    }

    void FaderCounter()
    {
        count--;
    }

    System.Collections.IEnumerator Reset()
    {
        // Checks once per frame. With two faders, two "AnimationFader" messages bring count to 0
        // and allow the reset. Extra messages push it below zero, which also ends the wait.
        while (count > 0)
        {
            yield return null;
        }
        m_meshRenderer.material.SetFloat("_GrabpassAlpha", 0);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("SkipCinematic", OnSkipCinematic);
        Messenger.RemoveListener("AnimationFader", FaderCounter);
    }


    private MeshRenderer m_meshRenderer;
    private int count;
}
