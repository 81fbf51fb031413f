using System;

/// <summary>
/// The kinds of land trailers, as flags; each is 1 &lt;&lt; its LandTrailerTypeExtensions.ToIndex.
/// </summary>
[Flags]
public enum LandTrailerType
{
	Vehicle_A = 1 << 0,
	Vehicle_B = 1 << 1,
}
