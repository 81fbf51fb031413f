/// <summary>
/// The build's own settings: which edition this is, and how cinematics and the screen are shown.
/// This build is the full game, played inside the LEGO app (not standalone); lite is the switch the lite build turns on.
/// </summary>
public static class GameController
{
	private static bool s_cinematicUIEnabled = true;

	public static bool lite = false;

	public static bool IsLite()
	{
		return lite;
	}

	public static bool IsStandAlone()
	{
		return false;
	}

	public static bool CinematicUIEnabled
	{
		get { return s_cinematicUIEnabled; }
		set { s_cinematicUIEnabled = value; }
	}

	public static bool NativeResolutionEnabled { get; set; }
}
