/*
 * Defines the saved user data model: a file-extension lookup for each save format, a wrapper that
 * carries serialized data as a single string, and UserData with the player's studs, tutorial
 * stage, neighborhoods, buildings, missions, minifigs, promos and vehicles. The constructor fills
 * every list and array, so a fresh user has empty collections and zero studs.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Lego;

public static class UserSaveFormatExtensions
{
    public static string GetExtentsion(this UserSaveFormat format)
    {
        switch (format)
        {
        case UserSaveFormat.Xml:
            return ".xml";

        case UserSaveFormat.Json:
            return ".json";

        // Prefs storage has no file extension; any unlisted format falls back to ".xml".
        case UserSaveFormat.Prefs:
            return string.Empty;

        default:
            return ".xml";
        }
    }
}

/// <summary>
/// Wraps a whole serialized string in one Data element so it can be stored as a single XML value.
/// </summary>
[XmlRoot("UserData")]
public class UserEncapsulateData
{
    public UserEncapsulateData()
    {
        Data = string.Empty;
    }

    public UserEncapsulateData(string xml)
    {
        Data = xml;
    }

    public string Data { get; set; }
}

[XmlRoot("User")]
public class UserData
{
    public UserData()
    {
        studs = 0;
        lifetimeStuds = 0;
        neighborhoodKeys = new List<string>();
        neighborhoodValues = new List<bool>();
        buildingItemLots = new List<BuildingItemLot>();
        buildingKeys = new List<string>();
        buildingValues = new List<int>();
        missions = new List<MissionData>();
        completed = new List<MissionData>();
        tutorialStage = TutorialStage.Intro;
        // Arrays are sized by each enum's value count and start all false or zero.
        minigameTutorial = new bool[System.Enum.GetValues(typeof(JobType)).Length];
        wins = new int[System.Enum.GetValues(typeof(JobType)).Length];
        lastCompletedJob = string.Empty;
        lastCompletedLevel = string.Empty;
        //Minifigs
        minifigKeys = new List<string>();
        minifigValues = new List<bool>();
        customMinifigs = new CustomMinifigData[0];

        //Promos
        activePromos = new List<string>();
        promoKeys = new List<string>();
        promoValues = new List<bool>();

        //Vehicles
        vehicleCategories = new VehicleCategory[System.Enum.GetValues(typeof(VehicleType)).Length];
        liteVehicles = new List<LiteVehicle>();
    }

    public int studs { get; set; }

    public int lifetimeStuds { get; set; }

    public TutorialStage tutorialStage { get; set; }

    /// <summary>
    /// Keys and values are kept as separate lists rather than a dictionary, a shape XmlSerializer
    /// can write.
    /// </summary>
    public List<string> neighborhoodKeys;
    public List<bool> neighborhoodValues;

    public List<BuildingItemLot> buildingItemLots;
    public List<string> buildingKeys;
    public List<int> buildingValues;

    public List<MissionData> missions;
    public List<MissionData> completed;

    public bool[] minigameTutorial;

    public List<string> minifigKeys;
    public List<bool> minifigValues;
    public CustomMinifigData[] customMinifigs;

    public VehicleCategory[] vehicleCategories;
    public List<LiteVehicle> liteVehicles; 

    public int[] wins { get; set; }
   
    public string lastCompletedJob { get; set; }
    public string lastCompletedLevel { get; set; }

    public List<string> activePromos;
    public List<string> promoKeys;
    public List<bool> promoValues;

    public int score;
}
