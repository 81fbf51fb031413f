/*
 * Plays one clip chosen in the inspector through AudioManager. Awake registers the source named
 * sourceName, and Start, which runs after it, plays clipName there with the loop, pitch, distance,
 * priority and rolloff fields.
 */
using UnityEngine;

public class AudioLoop : MonoBehaviour
{
    public string sourceName;
    public string clipName;
    public float volume = 1f;
    public bool loop = true;
    public bool playOnAwake;
    public bool ignoreListenerPause = false;
    public float pitch = 1.0f;
    public int minDistance = 1;
    public int maxDistance = 500;
    public int priority = 128;
    public AudioRolloffMode rolloffMode = AudioRolloffMode.Linear;

    private void Awake()
    {
        SingletonBehaviour<AudioManager>.Instance.AddAudioSource(gameObject, sourceName);
    }
    private void Start()
    {
        SingletonBehaviour<AudioManager>.Instance.Play(gameObject, sourceName, clipName, volume, loop, pitch, playOnAwake,
            minDistance,maxDistance,priority,rolloffMode,ignoreListenerPause);
    }

}
