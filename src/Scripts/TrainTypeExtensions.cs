/*
 * Maps train types to template indices, and collects the indices of every type that a value has
 * set.
 */
using System.Collections.Generic;
using Lorrorio.Core;

public static class TrainTypeExtensions
{
	public static List<int> GetTemplate (this TrainType _type)
	{
		List<int> templates = new List<int>();
		// Enum.GetValues lists values in ascending order, so if IsSet holds for Passenger_A and
		// Freigth_B, the result is [0, 4].
		foreach(TrainType type in System.Enum.GetValues(typeof(TrainType)))
		{
			if (_type.IsSet(type))
			{
				int index = ToIndex(type);
				if (index != -1)
				{
					templates.Add(index);
				}
			}
		}

		return templates;
	}

	public static int ToIndex (this TrainType type)
	{
		switch(type) 
		{
		case TrainType.Passenger_A: 	return 0;
		case TrainType.Passenger_B: 	return 1;
		case TrainType.Passenger_C: 	return 2;
		case TrainType.Freigth_A: 		return 3;
		case TrainType.Freigth_B: 		return 4;
		case TrainType.Freigth_C: 		return 5;
		default	: return -1;
		}
	}
}
