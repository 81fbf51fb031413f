/// <summary>
/// The pictures of the cinematics' tablet screen (cells of its texture, see TabletScreen).
/// </summary>
public enum TabletScreenExpression
{
	Map,
	Map_Transition,
	Photo_A,
	Photo_AtoB,
	Photo_B,
	MapGPS,
}
