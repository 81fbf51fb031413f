/*
 * Picks which counter the results screen shows for the current minigame. The timer starts hidden
 * and is shown only for job types without a dedicated case. For the listed types, the matching
 * cargo, wrecking ball, treasure or space parts object is enabled only when that minigame's
 * component exists in the scene; otherwise nothing is shown. If no `MinigameController` is found,
 * every object keeps its scene state except the timer, which stays off.
 */
using UnityEngine;

public class UIResultsInfo : MonoBehaviour
{
	public GameObject timer;
	public GameObject cargo;
	public GameObject wrekingball;
	public GameObject treasure;
	public GameObject spaceParts;
	
	private void Start()
	{
		timer.SetActive(false);

		MinigameController controller = FindObjectOfType(typeof(MinigameController)) as MinigameController;
		if (controller)
		{
			switch (controller.type)
			{
				case JobType.Airport: 
					CargoHold cargoHold = FindObjectOfType(typeof(CargoHold)) as CargoHold;
					if (cargoHold)
					{
						cargo.SetActive(true);
					}
					break;
				case JobType.Train: 
					TrainCargoGameController cargoController = FindObjectOfType(typeof(TrainCargoGameController)) as TrainCargoGameController;
					if (cargoController)
					{
						cargo.SetActive(true);
					}
					break;
				case JobType.Demolition: 
					Demolition demolition = FindObjectOfType(typeof(Demolition)) as Demolition;
					if (demolition)
					{
						wrekingball.SetActive(true);
					}
					break;
				case JobType.TreasureHunter: 
					TreasureSpawnPoints spawnPoints = FindObjectOfType(typeof(TreasureSpawnPoints)) as TreasureSpawnPoints;
					if (spawnPoints)
					{
						treasure.SetActive(true);
					}
					break;
				case JobType.SPACE: 
					SpacePartController spaceController = FindObjectOfType(typeof(SpacePartController)) as SpacePartController;
					if (spaceController)
					{
						spaceParts.SetActive(true);
					}
					break;
				default: 
					timer.SetActive(true);
					break;
			}
		}
	}
}
