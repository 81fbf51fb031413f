/// <summary>
/// What carries the cargo of a lot; indexes CargoController's lists of available lots.
/// </summary>
public enum CargoTransportType
{
	Truck,
	Trailer,
}
