/// <summary>
/// What the garage shows when it opens: the vehicle category and the vehicle that were last unlocked or chosen.
/// </summary>
public class GarageLoad
{
    public VehicleType category;
    public string vehicle = string.Empty;
}
