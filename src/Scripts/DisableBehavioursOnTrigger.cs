/*
 * Keeps the listed behaviours enabled only while a collider with triggerTag is inside this
 * trigger; one frame after start they are switched off unless an entry already happened.
 */
using UnityEngine;

public class DisableBehavioursOnTrigger : MonoBehaviour
{
	public Behaviour[] behaviours;
	public string triggerTag;

	/// <summary>
	/// Lets an entry during the first frame survive the delayed disable in Start.
	/// </summary>
	private bool m_enabled;

	System.Collections.IEnumerator Start()
	{
		yield return 0;

		if (!m_enabled)
			for (int i = 0; i < behaviours.Length; i++)
				behaviours[i].enabled = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(triggerTag))
		{
			for (int i = 0; i < behaviours.Length; i++)
				behaviours[i].enabled = true;

			m_enabled = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag(triggerTag))
		{
			for (int i = 0; i < behaviours.Length; i++)
				behaviours[i].enabled = false;

			m_enabled = false;
		}
	}
}
