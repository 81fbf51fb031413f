/*
 * On click during the building construction or mission buildings tutorial stage, sends "OnConfirm"
 * to the first BuildingLotTutorial found in the scene.
 */
using UnityEngine;

public class UIBuildingConstructButtonTutorial : MonoBehaviour
{
	void OnClick()
	{
		if(TutorialController.Instance.stage == TutorialStage.BuildingConstruction || TutorialController.Instance.stage == TutorialStage.MissionBuildings)
		{
			BuildingLotTutorial currentBuildingLot = FindObjectOfType(typeof(BuildingLotTutorial)) as BuildingLotTutorial;

			if(currentBuildingLot)
			{
				currentBuildingLot.SendMessage("OnConfirm");
			}
		}
	}
}
