using UnityEngine;

public class TutorialRewardController : MonoBehaviour
{
	// Will show the congrats screen and the rewards you would get for the job
	public void ShowPopup(string id)
	{
		// Essentially what we want is to tell the user: "If you complete this mission you would have gotten a
		// random reward". This is why I call GetDefaultMission
		RewardController rewardController = GetComponent<RewardController>();
		MissionData mission = MissionController.Instance.GetCompletedMission(id);

		// Only a mission not yet completed gets the preview built from its default mission.
		if(mission == null) 
		{
			mission = MissionController.Instance.GetDefaultMission(id);
			int totalBuildings = mission.GetMissionsCount();
			GameObject curMissionRewardGO = Instantiate(rewardController.UIMissionReward, Vector3.zero, Quaternion.identity) as GameObject;
			// Both counts are the total, so 5 buildings reads "5/5".
			curMissionRewardGO.GetComponent<UIMissionReward>().label.text = totalBuildings.ToString()+"/"+totalBuildings.ToString();
			
			// The unlock is written to the user, not just shown in the preview.
			if(!User.Instance.GetMinifigUnlocked(mission.minifig))
			{
				User.Instance.SetMinifigUnlocked(mission.minifig, true);
			}
			
			curMissionRewardGO.GetComponent<UIMissionReward>().CreateMinifig(mission.minifig);
		}
	}
}
