/*
 * Once at start, reports the job flags of this object's Job to any ancestor that handles
 * AddBuilding.
 */
using UnityEngine;

public class JobBuilding : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		Job thisBuildingJob = this.gameObject.GetComponent<Job>();
		SendMessageUpwards("AddBuilding", thisBuildingJob.availableJobs, SendMessageOptions.DontRequireReceiver);
	}
}
