using UnityEngine;

/// <summary>
/// The payload of FireFighterAudio's "Audio" event: which sound, the object it comes from, and an extra word ("Stop").
/// </summary>
public class FireAudio
{
	public FireFighterAudio.Audio audio;
	public GameObject gameObject;
	public string data;
}
