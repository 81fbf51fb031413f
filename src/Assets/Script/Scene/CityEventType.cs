/// <summary>
/// The kinds of city events; CityEventController counts and dispatches one of each per value.
/// </summary>
public enum CityEventType
{
	Thief,
	Fire,
	Accident,
}
