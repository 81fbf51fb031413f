/*
 * Toggles targets on a fixed timeline: hidden for 3.5 s, shown for 4.06 s, then hidden again.
 * After 5 more seconds, Reset restarts the 12.56 s cycle when loop is set. A null array is
 * skipped.
 */
using UnityEngine;
using System.Collections;

public class AnimateExtinguishers : MonoBehaviour
{
	public GameObject[] targets;
	public bool loop;

	void Start()
	{
		StartCoroutine(Play());
	}
	
	IEnumerator Play()
	{
		if (targets != null)
		{
			foreach (GameObject target in targets)
			{
				target.SetActive(false);
			}
		}
		yield return new WaitForSeconds(3.5f);
		if (targets != null)
		{
			foreach (GameObject target in targets)
			{
				target.SetActive(true);
			}
		}
		yield return new WaitForSeconds(4.06f);
		if (targets != null)
		{
			foreach (GameObject target in targets)
			{
				target.SetActive(false);
			}
		}
		yield return new WaitForSeconds(5f);
		if (loop)
		{
			Reset();
		}
	}
	
	void Reset()
	{
		StartCoroutine(Play());
	}
}
