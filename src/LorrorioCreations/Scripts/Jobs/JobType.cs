using System;

/// <summary>
/// The minigame jobs, as flags (Job.availableJobs); each is 1 &lt;&lt; its JobTypeExtensions.ToIndex.
/// UNKNOWN and NONE name the (JobType)(-1) of a level that is no job.
/// </summary>
[Flags]
public enum JobType
{
	UNKNOWN = -1,
	NONE = -1,
	Police = 1 << 0,
	Fire = 1 << 1,
	CoastGuard = 1 << 2,
	Airport = 1 << 3,
	Racer = 1 << 4,
	Emergency = 1 << 5,
	Raid = 1 << 6,
	Arctic = 1 << 7,
	Train = 1 << 8,
	Swamp = 1 << 9,
	Demolition = 1 << 10,
	DragRace = 1 << 11,
	TreasureHunter = 1 << 12,
	SPACE = 1 << 13,
	DiverRescue = 1 << 14,
	FireHelicopter = 1 << 15,
}
