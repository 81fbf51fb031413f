using System;

/// <summary>
/// The levels a building prop belongs to, as flags.
/// </summary>
[Flags]
public enum BuildingGroup
{
	City = 1 << 0,
	Arctic = 1 << 1,
	Swamp = 1 << 2,
}
