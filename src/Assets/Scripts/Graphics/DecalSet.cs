/// <summary>
/// The colour sets of the vehicle decals; DecalController has one colour per set.
/// </summary>
public enum DecalSet
{
	Red,
	Blue,
	Green,
	Yellow,
	White,
	Black,
}
