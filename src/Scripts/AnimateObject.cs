/*
 * Toggles one target on a fixed timeline: hidden for 2.5 s, shown for 5.06 s, then hidden. After 5
 * more seconds, Reset restarts the 12.56 s cycle when loop is set. A null target is skipped.
 */
using UnityEngine;
using System.Collections;

public class AnimateObject : MonoBehaviour
{
	public GameObject target;
	public bool loop;
	
	void Start()
	{
		StartCoroutine(Play());
	}
	
	IEnumerator Play()
	{
		if(target!=null) 
		{ target.SetActive(false); }
		yield return new WaitForSeconds(2.5f);
		if(target!=null)
		{ target.SetActive(true); }
		yield return new WaitForSeconds(5.06f);
		if(target!=null)
		{ target.SetActive(false); }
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
