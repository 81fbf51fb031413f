/*
 * Instantiates the sign prefab at the job's ToIndex slot and hands the difficulty to its
 * LaunchMinigameOnClick. It returns null for a -1 index, a short array or an empty slot.
 */
using UnityEngine;

public class JobController : SingletonBehaviour <JobController>
{
	[HideInInspector]
	public GameObject[] signPrefabs;

	public GameObject CreateSign (JobType jobType, int difficulty)
	{
		int index = jobType.ToIndex();

		if (index >= 0 && signPrefabs.Length > index && null != signPrefabs[index]) {
			GameObject sign = Instantiate (signPrefabs[index], Vector3.zero, Quaternion.identity) as GameObject;

			LaunchMinigameOnClick minigame = sign.GetComponent<LaunchMinigameOnClick>();
			minigame.difficulty = difficulty;

			return sign;
		}
		return null;
	}
}
