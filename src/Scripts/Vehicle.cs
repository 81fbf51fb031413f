using System;
using UnityEngine;

/// <summary>
/// Marks a traffic vehicle. Its Type says where it drives; each value indexes VehicleFactory's shuffle lists
/// (Land 0, Fly 1, Water 2, Rail 4, RailTrailer 5, Snow 6, RailTrailerEnd 8).
/// </summary>
public class Vehicle : MonoBehaviour
{
	public enum Type
	{
		Land,
		Fly,
		Water,
		Vehicle,
		Rail,
		RailTrailer,
		Snow,
		LandTrailer,
		RailTrailerEnd,
	}

	/// <summary>The Type named by a vehicle's data ("Land", "Fly"...), or (Type)(-1) for a name that is none.</summary>
	public static Type GetTypeFromLevelName(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			foreach (Type type in Enum.GetValues(typeof(Type)))
			{
				if (string.Equals(type.ToString(), name.Trim(), StringComparison.OrdinalIgnoreCase))
					return type;
			}
		}
		return (Type)(-1);
	}
}
