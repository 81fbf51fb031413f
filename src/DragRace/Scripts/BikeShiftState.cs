/// <summary>
/// When a drag race gear shift happens relative to the perfect moment.
/// </summary>
public enum BikeShiftState
{
	Early,
	Perfect,
	Late,
}
