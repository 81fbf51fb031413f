using System;

/// <summary>
/// The kinds of cargo, as flags; Green, Yellow and Red are 1 &lt;&lt; their CargoTypeExtensions.ToIndex
/// (CargoLot casts (CargoType)(1 &lt;&lt; index)). Orange and Wood are the tutorial's decoys, with no index.
/// </summary>
[Flags]
public enum CargoType
{
	Green = 1 << 0,
	Yellow = 1 << 1,
	Red = 1 << 2,
	Orange = 1 << 3,
	Wood = 1 << 4,
}
