using System;

/// <summary>
/// The kinds of train cars, as flags; each is 1 &lt;&lt; its TrainTypeExtensions.ToIndex.
/// </summary>
[Flags]
public enum TrainType
{
	Passenger_A = 1 << 0,
	Passenger_B = 1 << 1,
	Passenger_C = 1 << 2,
	Freigth_A = 1 << 3,
	Freigth_B = 1 << 4,
	Freigth_C = 1 << 5,
}
