/*
 * Serializable mission record holding a counter per JobType and per BuildingType plus reward
 * details. A mission is complete when no counter is positive, and GetMissionsCount counts the
 * positive entries. Clone and CopyFrom copy the arrays element by element. CompareWith tests id,
 * minifig, studs and both arrays. Update resizes buildings after the BuildingType enum changes.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("Description")]
public class MissionData
{
	public MissionData()
	{
		// Both arrays start sized to the current enum counts, with every entry 0.
		minigames = new int[System.Enum.GetValues (typeof(JobType)).Length];
		buildings = new int[System.Enum.GetValues (typeof(BuildingType)).Length];
	}

	[XmlElement("Id")]
	public string id {get;set;}
	
	[XmlElement("NeighborhoodId")]
	public string neighborhoodId {get ; set;}

	[XmlArray("Minigames")]
	public int[] minigames {get; set;}

	[XmlArray("Buildings")]
	public int[] buildings {get ; set;}

	[XmlElement("Rewarded")]
	public bool rewarded {get ; set;}
	
	//store earned minifigs
	//store earned studs
	[XmlElement("Minifig")]
	public string minifig {get ; set;}
	
	[XmlElement("Studs")]
	public int studs {get; set;}
		
	public bool IsComplete()
	{
		foreach(int mg in minigames)
		{
			if(mg > 0)
				return false;
		}
		foreach(int b in buildings)
		{
			if(b > 0)
				return false;
		}
		
		return true;	
	}
	
	public int GetMissionsCount()
	{
		int count = 0;
		foreach(int mg in minigames)
		{
			if(mg > 0)
				count++;
		}
		foreach(int b in buildings)
		{
			if(b > 0)
				count++;
		}

		return count;
	}

	public MissionData Clone()
	{
		MissionData data = new MissionData();
		data.CopyFrom(this);
		return data;
	}

	public void CopyFrom(MissionData other)
	{
		id = other.id;
		neighborhoodId = other.neighborhoodId;
		rewarded = other.rewarded;
		minifig = other.minifig;
		studs = other.studs;
		
		minigames = new int[other.minigames.Length];
		for( int i = 0; i < other.minigames.Length; ++i )
		{
			minigames[i] = other.minigames[i];
		}
		
		// Unlike minigames, buildings is sized to the current BuildingType count rather than to
		// the source array.
		buildings = new int[System.Enum.GetValues (typeof(BuildingType)).Length];
		for(int i = 0; i < other.buildings.Length; ++i)
		{
			buildings[i] = other.buildings[i];
		}
	}
	
	/// <summary>
	/// neighborhoodId and rewarded are not compared.
	/// </summary>
	public bool CompareWith(MissionData other)
	{
		if(id != other.id)
			return false;
		if(minifig != other.minifig)
			return false;
		if(studs != other.studs)
			return false;
		
		if(minigames.Length != other.minigames.Length)
			return false;
		for( int i = 0; i < other.minigames.Length; ++i )
		{
			if(minigames[i] != other.minigames[i])
				return false;
		}
		
		if(buildings.Length != other.buildings.Length)
			return false;
		for(int i = 0; i < other.buildings.Length; ++i)
		{
			if(buildings[i] != other.buildings[i])
				return false;
		}		
		
		return true;
	}
	
	/// <summary>
	/// Keeps existing values when the enum size changes. A saved array of 5 with an enum of 7
	/// copies the first 5 and leaves the last 2 at 0.
	/// </summary>
	public void Update()
	{
		if(buildings.Length != System.Enum.GetValues (typeof(BuildingType)).Length)
		{
			int[] newBuildings = new int[System.Enum.GetValues (typeof(BuildingType)).Length];
			for(int i = 0; i < buildings.Length && i < newBuildings.Length; ++i)
			{
				newBuildings[i] = buildings[i];
			}
			buildings = newBuildings;
		}
	}
}
