/// <summary>
/// The garage's vehicle categories, indexing VehiclePartController's categories.
/// None (0) is no category: the garage lists 1 and up, and category i shows icon and part i - 1.
/// </summary>
public enum VehicleType
{
	None,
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
