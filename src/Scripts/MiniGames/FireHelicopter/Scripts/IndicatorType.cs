/// <summary>
/// The targets the fire helicopter's indicators point at.
/// </summary>
public enum IndicatorType
{
	Fire,
	Water,
}
