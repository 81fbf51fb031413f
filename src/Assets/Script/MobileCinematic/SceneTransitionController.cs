/*
 * StartLoading activates the transition object for the chosen direction and destroys the other
 * one, so only one of them survives.
 */
using UnityEngine;

public class SceneTransitionController : MonoBehaviour {
	
	public GameObject normalTransition;
	public GameObject reverseTransition;
	
	public void StartLoading(bool reverse) {
		if (!reverse) {
			if (normalTransition)
				normalTransition.SetActive(true);
			
			if (reverseTransition)
				Destroy(reverseTransition);
			
		} else {
			if (reverseTransition)
				reverseTransition.SetActive(true);
			
			if (normalTransition)
				Destroy(normalTransition);
		}
	}
}
