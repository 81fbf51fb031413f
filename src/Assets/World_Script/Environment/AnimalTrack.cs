using UnityEngine;

// The path an animal of the world runs along, as its animation: played when the player comes near (TriggerAnimalTrack).
public class AnimalTrack : MonoBehaviour
{
	public void Play()
	{
		animation.Play();
	}
}
