/*
 * Plays the AnimalTrack looked up in Awake whenever a Player-tagged collider enters this trigger,
 * and does nothing if no track was found.
 */
using UnityEngine;

public class TriggerAnimalTrack : MonoBehaviour
{
	AnimalTrack m_animalTrack;

	void Awake()
	{
		m_animalTrack = gameObject.GetComponentInParents<AnimalTrack>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") && m_animalTrack != null)
		{
			m_animalTrack.Play();
		}
	}
}
