/// <summary>
/// Maps Vehicle_A to 0, Vehicle_B to 1, and any other type to -1.
/// </summary>
public static class LandTrailerTypeExtensions
{
	public static int ToIndex (this LandTrailerType type)
	{
		switch(type) 
		{
			case LandTrailerType.Vehicle_A: return 0;
			case LandTrailerType.Vehicle_B: return 1;
			default	: return -1;
		}
	}
}
