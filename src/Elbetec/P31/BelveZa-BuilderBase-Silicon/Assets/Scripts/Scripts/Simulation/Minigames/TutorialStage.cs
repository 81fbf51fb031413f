/// <summary>
/// The city tutorial's stages, in the order they are played (stages are compared with &lt; and &gt;=).
/// None is a user that has not started it. BuildingConstruction is Intro: a fresh save (Intro) plays the building
/// construction, and the construct button's tutorial tests the stage under that name.
/// </summary>
public enum TutorialStage
{
	None,
	Intro,
	BuildingConstruction = Intro,
	Construction,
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
