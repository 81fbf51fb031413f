/// <summary>
/// Gives each single JobType a fixed index from 0 to 15, which JobController uses to choose a sign
/// prefab. Any value not listed, such as a combination of flags, gets -1.
/// </summary>
public static class JobTypeExtensions
{
	public static int ToIndex (this JobType type)
	{
		switch (type) {
		case JobType.Police: 			return 0;
		case JobType.Fire: 				return 1;
		case JobType.CoastGuard: 		return 2;
		case JobType.Airport: 			return 3;
		case JobType.Racer: 			return 4;
		case JobType.Emergency:			return 5;
		case JobType.Raid:				return 6;
		case JobType.Arctic:			return 7;
		case JobType.Train:				return 8;
		case JobType.Swamp:				return 9;
		case JobType.Demolition:		return 10;
		case JobType.DragRace:			return 11;
		case JobType.TreasureHunter:	return 12;
		case JobType.SPACE:				return 13;
		case JobType.DiverRescue:		return 14;
		case JobType.FireHelicopter:	return 15;
		default: 						return -1;
		}
	}
}
