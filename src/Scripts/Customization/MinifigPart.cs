/// <summary>
/// The parts of a minifig, indexing CustomMinifig's part arrays.
/// </summary>
public enum MinifigPart
{
	Head,
	Body,
	Legs,
}
