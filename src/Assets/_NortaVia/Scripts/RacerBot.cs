/// <summary>
/// The computer's racer: always at full throttle.
/// </summary>
public class RacerBot : Racer
{
	protected override float throttle { get { return 1; } }
}
