/// <summary>
/// Which model of a building to create: the finished low-poly one or the rig of its construction.
/// </summary>
public enum BuildingCategory
{
	LowPoly,
	Rig,
}
