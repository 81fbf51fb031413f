/// <summary>
/// The garage's vehicle categories, indexing VehiclePartController's categories.
/// Generic (0) is the traffic vehicles of the catalogue (the "Generic" category of GameData/Vehicles), no garage category:
/// the garage lists 1 and up, and category i shows icon and part i - 1.
/// </summary>
public enum VehicleType
{
	Generic,
	Police,
	Fire,
	CoastGuard,
	Airport,
	GreatVehicle,
	Arctic,
	Train,
	Swamp,
	Demolition,
	DeepSea,
	SPACE,
}
