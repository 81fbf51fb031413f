/// <summary>
/// What the tutorial bubble shows.
/// </summary>
public enum BubbleContent
{
	None,
	Minifig,
	Garage,
}
