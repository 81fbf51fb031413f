/// <summary>
/// The city tutorial's stages, in the order they are played (stages are compared with &lt; and &gt;=).
/// None is a user that has not started it.
/// </summary>
public enum TutorialStage
{
	None,
	Intro,
	Construction,
	BuildingConstruction,
	Zooming,
	Jobs,
	Neighborhoods,
	MissionBuildings,
	MissionJobs,
	MinifigShowroom,
	ShowCustomMinifig,
	VehiclePartCollection,
	VehicleShowroom,
	ShowVehicleUnlocked,
	Completed,
}
