using UnityEngine;
using System;
using System.Collections.Generic;
using Lorrorio.Core;

public class VehiclePartController : IndestructibleSingletonBehaviour<VehiclePartController> {
    public TextAsset asset;
    bool allParts;
    private VehicleCategory[] m_vehicleCategories = new VehicleCategory[Enum.GetValues(typeof(VehicleType)).Length];
    private Dictionary<string, int> m_parts = new Dictionary<string, int>();
    private Dictionary<string, int> m_prices = new Dictionary<string, int>();
    private int m_lastPartRewarded;

    public bool AllPartsTaken { get { return allParts; } }

    public VehicleCategory[] GetVehicleCategories() { return m_vehicleCategories; }

    protected override void OnSingletonAwake() {
        base.OnSingletonAwake();

        if( !Exists ) return;

        User.onWillSave += HandleUserWillSave;
        User.onDidLoad += HandleUserDidLoad;
        User.onPurge += HandleUserPurge;

        InitCategories();
        Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);
    }

    protected override void OnDestroy() {
        Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);
        User.onWillSave -= HandleUserWillSave;
        User.onDidLoad -= HandleUserDidLoad;
        User.onPurge -= HandleUserPurge;

        base.OnDestroy();
    }

    private void InitCategories() {
        if( null == asset ) {
            asset = Resources.Load( "GameData/Vehicles", typeof(TextAsset) ) as TextAsset;
        }

        m_parts.Clear();
        m_prices.Clear();

        VehicleCategory[] list = VehicleCategory.Load( asset );
        VehicleCategory[] categories = new VehicleCategory[Enum.GetValues(typeof(VehicleType)).Length];
        for( int i = 0; i < list.Length; ++i ) {
            categories[(int)(Enum.Parse( typeof(VehicleType), list[i].name ))] = list[i];

            if( list[i] != null )
            {
                for (int j = 0; j < list[i].vehicles.Count; j++)
                {
                    if (list[i].vehicles != null)
                    {
                        m_parts.Add(list[i].vehicles[j].name, list[i].vehicles[j].cost);

                        VehicleData data = list[i].vehicles[j];
                        foreach( VehicleCustom custom in data.customs ) {
                            m_prices.Add(custom.name, custom.cost);
                        }
                    }
                }

                for (int j = 0; j < list[i].promotions.Count; j++)
                {
                    if (list[i].promotions != null)
                    {
                        m_parts.Add(list[i].promotions[j].name, list[i].promotions[j].cost);

                        VehicleData data = list[i].promotions[j];
                        foreach( VehicleCustom custom in data.customs ) {
                            m_prices.Add(custom.name, custom.cost);
                        }
                    }
                }
            }
        }
        m_vehicleCategories = categories;
    }

    void HandleUserDidLoad( UserData data ) {
        for( int i = 0; i < data.vehicleCategories.Length; ++i ) {
            if( m_vehicleCategories[i] != null )
            {
                m_vehicleCategories[i].CopyFrom( data.vehicleCategories[i] );
            }
        }
        allParts = CheckAllVehiclesUnlocked();
    }

    void HandleUserWillSave( UserData data ) {
        data.vehicleCategories = m_vehicleCategories;
    }

    void HandleUserPurge( UserData data ) {
        InitCategories();
    }

    public VehicleType GetRandomVehicleType( bool cityPart = false ) {
        List<VehicleType> toChoose = new List<VehicleType>();
        for( int i = 1; i < m_vehicleCategories.Length; ++i )
        {
            VehicleCategory category = m_vehicleCategories[i];
            if(category != null)
            {
                bool completed = category.IsCompleted();
                if (completed == false)
                {
                    if (cityPart == false || category.allowCityPart )
                    {
                        toChoose.Add((VehicleType)i);
                    }
                }
            }
        }

        if(toChoose.Count > 0)
        {
            toChoose.Shuffle();
            return toChoose[0];
        }
        return (VehicleType)(-1);
    }

    public int GetVehicleParts( string name ) {
        if( m_parts.ContainsKey( name ) ) {
            return m_parts[name];
        }
        return 0;
    }

    bool CheckAllVehiclesUnlocked()
    {
        for (int i = 0; i < m_vehicleCategories.Length; ++i)
        {
            VehicleCategory category = m_vehicleCategories[i];
            if (category != null)
            {
                if (category.IsCompleted() == false)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public bool IsGeneric(string _name)
    {
        for (int i = 0; i < m_vehicleCategories.Length; ++i)
        {
            VehicleCategory category = m_vehicleCategories[i];
            if (category != null)
            {
                for (int j = 0; j < category.vehicles.Count; j++)
                {
                    if (category.vehicles[j].name == _name)
                    {
                        return false;
                    }

                    for (int k = 0; k < category.vehicles[j].customs.Count; k++)
                    {
                        if (category.vehicles[j].customs[k].name == _name)
                        {
                            return false;
                        }
                    }
                }

                for (int j = 0; j < category.promotions.Count; j++)
                {
                    if (category.promotions[j].name == _name)
                    {
                        return false;
                    }

                    for (int k = 0; k < category.promotions[j].customs.Count; k++)
                    {
                        if (category.promotions[j].customs[k].name == _name)
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    public bool IsUnlocked(string name)
    {
        for (int i = 0; i < m_vehicleCategories.Length; ++i)
        {
            VehicleCategory category = m_vehicleCategories[i];
            if (category != null)
            {
                for (int j = 0; j < category.vehicles.Count; j++)
                {
                    if (category.vehicles[j].name == name)
                    {
                        return category.vehicles[j].unlocked;
                    }

                    for (int k = 0; k < category.vehicles[j].customs.Count; k++)
                    {
                        if (category.vehicles[j].customs[k].name == name)
                        {
                            return category.vehicles[j].customs[k].unlocked;
                        }
                    }
                }

                for (int j = 0; j < category.promotions.Count; j++)
                {
                    if (category.promotions[j].name == name)
                    {
                        return category.promotions[j].unlocked;
                    }

                    for (int k = 0; k < category.promotions[j].customs.Count; k++)
                    {
                        if (category.promotions[j].customs[k].name == name)
                        {
                            return category.promotions[j].customs[k].unlocked;
                        }
                    }
                }
            }
        }

        return true;
    }

    public void LockAllVehicles()
    {
        for (int i = 0; i < m_vehicleCategories.Length; ++i)
        {
            VehicleCategory category = m_vehicleCategories[i];
            if (category != null)
            {
                for (int j = 0; j < category.vehicles.Count; j++)
                {
                    category.vehicles[j].unlocked = false;
                }

                for (int j = 0; j < category.promotions.Count; j++)
                {
                    {
                        category.promotions[j].unlocked = false;
                    }
                }
            }
        }
    }

    public void UnlockedAllVehicles()
    {
        for (int i = 0; i < m_vehicleCategories.Length; ++i)
        {
            VehicleCategory category = m_vehicleCategories[i];
            if (category != null)
            {
                for (int j = 0; j < category.vehicles.Count; j++)
                {
                    category.vehicles[j].unlocked = true;

                    for (int k = 0; k < category.vehicles[j].customs.Count; k++)
                    {
                        category.vehicles[j].customs[k].unlocked = true;
                    }
                }

                for (int j = 0; j < category.promotions.Count; j++)
                {
                    {
                        category.promotions[j].unlocked = true;
                        for (int k = 0; k < category.promotions[j].customs.Count; k++)
                        {
                            category.promotions[j].customs[k].unlocked = true;
                        }
                    }
                }
            }
        }
    }

    public void UnlockVehicle(string name, int customization = 0)
    {
        if (GameController.IsLite())
        {
            LiteVersionController.Instance.SetUnlockedVehicle(name);
        }

        for (int i = 0; i < m_vehicleCategories.Length; ++i)
        {
            VehicleCategory category = m_vehicleCategories[i];
            if (category != null)
            {
                for (int j = 0; j < category.vehicles.Count; j++)
                {
                    if (category.vehicles[j].name == name)
                    {
                        category.vehicles[j].unlocked = true;
                        User.Instance.lastVehicleUnlocked = category.vehicles[j].name;

                        if (customization > 0)
                        {
                            category.vehicles[j].customs[customization - 1].unlocked = true;
                            User.Instance.lastVehicleUnlocked = category.vehicles[j].customs[customization - 1].name;
                        }

                        return;
                    }
                }

                for (int j = 0; j < category.promotions.Count; j++)
                {
                    if (category.promotions[j].name == name)
                    {
                        category.promotions[j].unlocked = true;
                        User.Instance.lastVehicleUnlocked = category.promotions[j].name;

                        if (customization > 0)
                        {
                            category.promotions[j].customs[customization - 1].unlocked = true;
                            User.Instance.lastVehicleUnlocked = category.promotions[j].customs[customization - 1].name;
                        }

                        return;
                    }
                }
            }
        }
    }

    public void LockVehicle( string name, int customization = 0 )
    {
        for (int i = 0; i < m_vehicleCategories.Length; ++i)
        {
            VehicleCategory category = m_vehicleCategories[i];
            if (category != null)
            {
                for (int j = 0; j < category.vehicles.Count; j++)
                {
                    if (category.vehicles[j].name == name)
                    {
                        category.vehicles[j].unlocked = false;
                        category.vehicles[j].reward = false;

                        User.Instance.lastVehicleUnlocked = category.vehicles[j].name;

                        if (customization > 0)
                        {
                            category.vehicles[j].customs[customization - 1].unlocked = false;
                            User.Instance.lastVehicleUnlocked = category.vehicles[j].customs[customization - 1].name;
                        }

                        return;
                    }
                }

                for (int j = 0; j < category.promotions.Count; j++)
                {
                    if (category.promotions[j].name == name)
                    {
                        category.promotions[j].unlocked = false;
                        category.promotions[j].reward = false;

                        User.Instance.lastVehicleUnlocked = category.promotions[j].name;

                        if (customization > 0)
                        {
                            category.promotions[j].customs[customization - 1].unlocked = false;
                            User.Instance.lastVehicleUnlocked = category.promotions[j].customs[customization - 1].name;
                        }

                        return;
                    }
                }
            }
        }
    }

    public void CollectVehiclePart( VehicleType type, int count = 1, bool cityPart = false ) {

        if (GameController.IsLite() == true)
        {
            if (TutorialController.Instance.stage != TutorialStage.Completed)
            {
                m_vehicleCategories[(int)type].AddParts(count, cityPart);
                User.Instance.Save();
                allParts = CheckAllVehiclesUnlocked();
            }
        }
        else
        {
            m_vehicleCategories[(int)type].AddParts(count, cityPart);
            User.Instance.Save();
            allParts = CheckAllVehiclesUnlocked();
        }
        
    }

    public int GetCustomizationCost( string name, int index )
    {
        if (index == 1)
        {
            name += "_a";
        }
        else if (index == 2)
        {
            name += "_b";
        }

        if (m_prices.ContainsKey(name))
        {
            return m_prices[name];
        }

        return 0;
    }

    public VehicleType GetVehicleType( JobType jobtype )
    {
        VehicleType type = VehicleType.Police;
        switch (jobtype)
        {
            case JobType.Airport: type = VehicleType.Airport; break;
            case JobType.CoastGuard: type = VehicleType.CoastGuard; break;
            case JobType.Emergency: type = VehicleType.GreatVehicle; break;
            case JobType.Fire: type = VehicleType.Fire; break;
            case JobType.Police: type = VehicleType.Police; break;
            case JobType.Racer: type = VehicleType.GreatVehicle; break;
            case JobType.Raid: type = VehicleType.Police; break;
            case JobType.Arctic: type = VehicleType.Arctic; break;
            case JobType.Train: type = VehicleType.Train; break;
            case JobType.Swamp: type = VehicleType.Swamp; break;
            case JobType.Demolition: type = VehicleType.Demolition; break;
            case JobType.DragRace: type = VehicleType.GreatVehicle; break;
            case JobType.TreasureHunter: type = VehicleType.DeepSea; break;
            case JobType.SPACE: type = VehicleType.SPACE; break;
            case JobType.DiverRescue: type = VehicleType.DeepSea; break;
            case JobType.FireHelicopter: type = VehicleType.Fire; break;
        }

        return type;
    }

    public VehicleType GetTypeForVehicle(string name)
    {
        for (int i = 0; i < m_vehicleCategories.Length; ++i)
        {
            VehicleCategory category = m_vehicleCategories[i];
            if (category != null)
            {
                for (int j = 0; j < category.vehicles.Count; j++)
                {
                    if (category.vehicles[j].name == name)
                    {
                        return (VehicleType)i;
                    }

                    for (int k = 0; k < category.vehicles[j].customs.Count; k++)
                    {
                        if (category.vehicles[j].customs[k].name == name)
                        {
                            return (VehicleType)i;
                        }
                    }
                }

                for (int j = 0; j < category.promotions.Count; j++)
                {
                    if (category.promotions[j].name == name)
                    {
                        return (VehicleType)i;
                    }

                    for (int k = 0; k < category.promotions[j].customs.Count; k++)
                    {
                        if (category.promotions[j].customs[k].name == name)
                        {
                            return (VehicleType)i;
                        }
                    }
                }
            }
        }

        return (VehicleType)(-1);
    }

    public string GetDefaultVehicleForCategory(VehicleType type)
    {
        VehicleCategory category = m_vehicleCategories[(int)type];
        if (category != null)
        {
            if (category.vehicles != null)
            {
                if (category.vehicles.Count > 0)
                {
                    return category.vehicles[0].name;
                }
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogError("NO LIST OF VEHICLES");
#endif
            }
        }
        return string.Empty;
    }

    void OnCompleteMinigame(JobType type , bool win)
    {
        if (win)
        {
            int partCollected = MinigameLauncher.Instance.GetMinigameReward(type.ToString(), Application.loadedLevelName);
            CollectVehiclePart(GetVehicleType(type), partCollected);
        }
    }
}
