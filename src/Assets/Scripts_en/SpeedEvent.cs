/// <summary>
/// A change of speed sent with the "OnSpeedEvent" message (a boost): the factor on the vehicle's engine force and
/// how many seconds it lasts.
/// </summary>
public class SpeedEvent
{
    public float multiplier;
    public float duration;

    public SpeedEvent(float multiplier, float duration)
    {
        this.multiplier = multiplier;
        this.duration = duration;
    }
}
