/*
 * Button for one job type. Awake tints its badge. A click that UI3DButton has not marked canceled
 * broadcasts SetupMinigame, which InitLaunchMinigame uses to build the difficulty popup.
 * GetColorByJobType is also used by InitLaunchMinigame to tint its badges, and job types without a
 * case get white.
 */
using UnityEngine;

public class ShowMiniGamePopup : UI3DButton {

	public JobType type;
	public UISprite badge;

	void Awake(){
		badge.color = GetColorByJobType (type);
	}

	public void OnClick()
	{
		if(!canceled)
		{
			Messenger<JobType>.Broadcast("SetupMinigame", type);
		}
		
	}

	public static Color GetColorByJobType(JobType pType)
		{
			Color c = Color.white;
			switch(pType)
			{
			case JobType.Airport: c = new Color(0, 0.462f, 0.239f); break;
			case JobType.Arctic: c = new Color(0.956f, 0.486f, 0.125f); break;
			case JobType.CoastGuard: c = new Color(0.905f, 0.360f, 0.000f); break;
			case JobType.Emergency: c = new Color(0.925f, 0.717f, 0.000f); break;
			case JobType.Fire: c = new Color(0.682f, 0.094f, 0.015f); break;
			case JobType.Police: c = new Color(0.000f, 0.403f, 0.780f); break;
			case JobType.Racer: c = new Color(1, 1, 1); break;
			case JobType.Raid: c = new Color(0.000f, 0.403f, 0.780f); break;
			case JobType.Train: c = new Color(1, 1, 1); break;
			case JobType.Swamp: c = new Color(0.25f, 0.5f, 0.90f); break;
			case JobType.DragRace: c = new Color(0.11f, 0.11f, 0.11f); break;
			case JobType.Demolition: c = new Color(0.98f, 0.78f, 0.04f); break;
			case JobType.TreasureHunter: c = new Color(0.25f, 0.5f, 0.90f); break;
			case JobType.SPACE: c = new Color(0.3f, 0.3f, 0.3f); break;
			case JobType.DiverRescue: c = new Color(2.5f, 2.0f, 0.1f); break;
			case JobType.FireHelicopter: c = new Color(0.17f, 0.58f, 0.84f); break;
			}
			
			return c;
			
		}
	
}
