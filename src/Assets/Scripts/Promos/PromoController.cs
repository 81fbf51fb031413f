/*
 * Keeps the table of promo codes read from XML and turns an entered code into a reward.
 * `Initialize` fills `_promos` and the alias map when the singleton wakes. `UnlockPromo` resolves
 * aliases, records the unlock on `User`, grants the immediate reward and announces success or
 * failure through `Messenger`. A later "ProvideContentForPromo" message opens the scene or
 * minigame that goes with the promo. Unlocked and active flags live on `User`; the query methods
 * read them from there rather than from the cached `PromoData`, and a multiplier promo's active
 * flag is consumed by `ApplyMultiplier`.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;




public class PromoController : SingletonBehaviour<PromoController>
{
    public TextAsset assetPromo;
    public TextAsset assetAlias;
    /// <summary>
    /// Keyed by the code exactly as it appears in the XML. `UnlockPromo` looks up an uppercased
    /// code, so only codes stored in uppercase can be matched.
    /// </summary>
    public Dictionary<string , PromoData> _promos = new Dictionary<string, PromoData>();
    /// <summary>
    /// Maps an alias name to a real promo code; filled from the alias XML by `Initialize`.
    /// </summary>
    public Dictionary<string , string> _promoAliases = new Dictionary<string, string>();
    
	
	/// <summary>
	/// When a code appears more than once, the first entry wins. Building, Studs, Special, Hide,
	/// Parts and Multiplier entries need a numeric `value`; `int.Parse` throws on any other text.
	/// The exceptions are Special entries with data and Building entries without data, which read
	/// `value` as an enum name. Any other type keeps only its `data` text, and `value` stays 0.
	/// </summary>
	private void Initialize()
	{
        //  Promos
        PromoDataXML[] promosXML = Load(assetPromo);
        if( promosXML != null )
        {
            for( int i = 0; i < promosXML.Length; i ++ ){
                if( !_promos.ContainsKey( promosXML[i].code )){
                    if( promosXML[i].type == PromoType.Building || promosXML[i].type == PromoType.Studs 
                       || promosXML[i].type == PromoType.Special || promosXML[i].type == PromoType.Hide
                       || promosXML[i].type == PromoType.Parts || promosXML[i].type == PromoType.Multiplier){
                        if(! string.IsNullOrEmpty( promosXML[i].data ))
                        {
                            if(promosXML[i].type == PromoType.Special)
                            {
                                _promos.Add(promosXML[i].code, new PromoData(promosXML[i].type, (int)EnumExtensions.GetEnumFromString<PromoSpecial>(promosXML[i].value), promosXML[i].data));                                 
                            }
                            else
                            {
                                _promos.Add(promosXML[i].code, new PromoData(promosXML[i].type, int.Parse(promosXML[i].value), promosXML[i].data));                                 
                            }
                        }else if(promosXML[i].type == PromoType.Building){
                            _promos.Add(promosXML[i].code, new PromoData(promosXML[i].type, (int)EnumExtensions.GetEnumFromString<BuildingType>(promosXML[i].value)));
                        }else{
                            _promos.Add(promosXML[i].code, new PromoData(promosXML[i].type, int.Parse(promosXML[i].value)));
                        }
                    }else{
                        _promos.Add(promosXML[i].code, new PromoData(promosXML[i].type, promosXML[i].data));
                    }
                }
            }
        }

        // Replaces the field set in its declaration; stays null when the alias asset is missing.
        _promoAliases = LoadAlias( assetAlias );
        
        // Runs at startup so multipliers left active are cleared when the controller wakes in the
        // City scene.
        DisableActiveMultiplier();
    }

    /// <summary>
    /// Assets not assigned in the inspector are loaded from Resources, and this has to happen
    /// before `Initialize` parses them.
    /// </summary>
    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();
        User.onDidLoad += HandleUserDidLoad;
        
        if(!assetPromo ){
            assetPromo = Resources.Load( "GameData/Promo" , typeof(TextAsset) ) as TextAsset;
        }
        if(!assetAlias ){
            assetAlias = Resources.Load( "GameData/PromoAlias" , typeof(TextAsset) ) as TextAsset;
        }
        

        Initialize();
        
        Messenger<string>.AddListener("ProvideContentForPromo", OnProvideContentForPromo);
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        User.onDidLoad -= HandleUserDidLoad;
        
        Messenger<string>.RemoveListener("ProvideContentForPromo", OnProvideContentForPromo);
    }    
    
    /// <summary>
    /// Refreshes each cached `unlocked` flag from the save once user data has loaded.
    /// </summary>
    private void HandleUserDidLoad( UserData data )
    {
        foreach( var item in _promos ){
            item.Value.unlocked = GetPromoUnlocked(item.Key);
        }
    }
    
    /// <summary>
    /// The code is uppercased before the alias lookup, and the alias target is uppercased too. A
    /// code the user already has does nothing, and neither message is broadcast. For a new unlock,
    /// the flag is set and the reward granted before saving, so the save includes both.
    /// </summary>
    public void UnlockPromo( string code )
    {
        
        code = code.ToUpper();
        if( _promoAliases.ContainsKey( code ) )
        {
            code = _promoAliases[code].ToUpper();
        }
        
        if( _promos.ContainsKey( code ) ){
            if(!SingletonBehaviour<User>.Instance.GetPromoUnlocked( code ))
            {
            SingletonBehaviour<User>.Instance.SetPromoUnlocked( code , true );
            _promos[code].unlocked = true;
            OnUnlockPromoSuccess( code );
            SingletonBehaviour<User>.Instance.Save();
            Messenger<string>.Broadcast("UnlockPromoSuccess", code);
            }
            
            
        }else{
            Messenger<string>.Broadcast("UnlockPromoFailed", code);
        }
        
    }
    
    /// <summary>
    /// Studs, Parts, Vehicle, Building, Minifig and Prop are granted right away. Special,
    /// Multiplier and SpecialBuilding only mark the promo active, and other code acts on that flag
    /// later. Hide grants nothing.
    /// </summary>
    private void OnUnlockPromoSuccess( string code )
    {
        PromoData promo = _promos[ code ];
        
        switch( promo.type ){
            case PromoType.Studs:
                SingletonBehaviour<User>.Instance.EarnStuds( promo.value );
                break;
            case PromoType.Parts:
                SingletonBehaviour<VehiclePartController>.Instance.CollectVehiclePart(EnumExtensions.GetEnumFromString<VehicleType>(promo.data), promo.value, false);
                break;
            case PromoType.Vehicle:
                SingletonBehaviour<VehiclePartController>.Instance.UnlockVehicle( promo.data, 0 );
                break;
            case PromoType.Building:
                SingletonBehaviour<BuildingController>.Instance.UnlockBuilding( (BuildingType)promo.value );
                break;
            case PromoType.Minifig:
                SingletonBehaviour<User>.Instance.SetMinifigUnlocked( promo.data, true);
                break;
            case PromoType.Prop:
                SingletonBehaviour<ItemController>.Instance.UnlockItem( promo.data );
                break;
            case PromoType.Special:
                SetPromoActive( code, true );
                break;
            case PromoType.Multiplier:
                SetPromoActive( code, true);
                break;
            case PromoType.SpecialBuilding:
                SetPromoActive( code , true );
                break;
            case PromoType.Hide:
                break;
        }
    }
    
    /// <summary>
    /// Triggered by UIPromo after its unlock animation. The indexer throws if the code is not in
    /// `_promos`. Vehicle, Minifig and SpecialBuilding load a scene, while Special and Multiplier
    /// launch the minigame named by `data`. Every code, including those of other types, then
    /// triggers a reward check and an analytics event labelled with the code.
    /// </summary>
    private void OnProvideContentForPromo(string code)
    {
        PromoData promo = _promos[ code ];
        
        switch( promo.type ){
            case PromoType.Vehicle:
                SingletonBehaviour<User>.Instance.garage.category = SingletonBehaviour<VehiclePartController>.Instance.GetTypeForVehicle( promo.data );
                SingletonBehaviour<User>.Instance.garage.vehicle = promo.data;
                SingletonBehaviour<SceneManager>.Instance.LoadLevel("Garage", string.Empty, true, false);
                break;
            case PromoType.Minifig:
                SingletonBehaviour<User>.Instance.lastMinifigUnlocked = promo.data;
                SingletonBehaviour<SceneManager>.Instance.LoadLevel("Plaza", string.Empty, true, false);
                break;
            case PromoType.Special:
                JobType jobID = EnumExtensions.GetEnumFromString<JobType> (promo.data);
                SingletonBehaviour<MinigameLauncher>.Instance.Launch (jobID, -1);
                break;
            case PromoType.Multiplier:
                JobType jobIdMultiplier = EnumExtensions.GetEnumFromString<JobType> (promo.data);
                SingletonBehaviour<MinigameLauncher>.Instance.Launch (jobIdMultiplier, -1);
                break;
            case PromoType.SpecialBuilding:
                SingletonBehaviour<SceneManager>.Instance.LoadLevel("Arctic", string.Empty, true, false);
                break;
            default:
                break;
        }
        Messenger.Broadcast("CheckRewards", MessengerMode.DONT_REQUIRE_LISTENER);

        Dictionary<string, string> values = new Dictionary<string, string>();
        values["category"] = "PromoCode";
        values["action"] = "Entered";
        values["label"] = code;
        SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(values);
    }
    
    /// <summary>
    /// Grants the building again for every unlocked Building promo, reading the unlock state from
    /// `User` rather than the cached flag.
    /// </summary>
    public void ApplyBuildingPromos()
    {
        foreach( var item in _promos )
        {
            if( item.Value.type == PromoType.Building && GetPromoUnlocked(item.Key))
            {
                SingletonBehaviour<BuildingController>.Instance.UnlockBuilding( (BuildingType)item.Value.value );
            }
        }
    }
    
    public void ApplyPropPromos()
    {
        foreach( var item in _promos )
        {
            if( item.Value.type == PromoType.Prop && GetPromoUnlocked(item.Key))
            {
                SingletonBehaviour<ItemController>.Instance.UnlockItem( item.Value.data);
            }
        }
    }
    
    /// <summary>
    /// True when any Special promo with this value is both unlocked and still active.
    /// </summary>
    public bool IsSpecialPromoActive( PromoSpecial special )
    {
        foreach( var item in _promos )
        {
            if( item.Value.type == PromoType.Special && item.Value.value == (int)special && GetPromoUnlocked(item.Key) && GetPromoActive(item.Key) )
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Same as above, but the promo's `data` must also equal the job type's enum name exactly.
    /// </summary>
    public bool IsSpecialPromoActive( PromoSpecial special , JobType type )
    {
        foreach( var item in _promos )
        {
            if( item.Value.type == PromoType.Special && item.Value.value == (int)special && item.Value.data ==  type.ToString() && GetPromoUnlocked(item.Key) && GetPromoActive(item.Key) )
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Parses `data` as a `JobType`, while `GetCodeMultiplierPromoActive` compares the text
    /// exactly, so the two can disagree when `data` is spelled differently from the enum name.
    /// </summary>
    public bool IsMultiplierPromoActive( JobType type )
    {

        foreach( var item in _promos )
        {
            if( item.Value.type == PromoType.Multiplier && EnumExtensions.GetEnumFromString<JobType>(item.Value.data) == type && GetPromoUnlocked(item.Key) && GetPromoActive(item.Key) )
            {
                
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Returns the first matching code in dictionary order, or null when there is none.
    /// </summary>
    public string GetCodeMultiplierPromoActive( JobType type )
    {
        foreach( var item in _promos )
        {
            if( item.Value.type == PromoType.Multiplier && item.Value.data ==  type.ToString() && GetPromoUnlocked(item.Key) && GetPromoActive(item.Key) )
            {
                return item.Key;
            }
        }
        return null;
    }
    
    public bool GetPromoUnlocked( string code )
    {
        return SingletonBehaviour<User>.Instance.GetPromoUnlocked(code);
    }
    
    public bool GetPromoActive( string code )
    {
        return SingletonBehaviour<User>.Instance.GetPromoActive(code);
    }
    
    public void SetPromoActive( string code , bool active )
    {
        SingletonBehaviour<User>.Instance.SetPromoActive(code, active);
    }
    
    /// <summary>
    /// Acts only while the loaded level is named "City"; in any other level, nothing changes.
    /// </summary>
    public void DisableActiveMultiplier()
    {
        if( Application.loadedLevelName == "City")
        {
            foreach( var item in _promos )
            {
                if( item.Value.type == PromoType.Multiplier && GetPromoUnlocked(item.Key) && GetPromoActive(item.Key) )
                {
                    SetPromoActive( item.Key, false );
                }
            }
        }
    }
    
    /// <summary>
    /// The multiplier is used once and then deactivated. Example: with value 3 and amount 100, the
    /// user earns 200 extra studs and 300 is returned. If no multiplier is active or the value is
    /// not positive, the return is 0 and no studs are paid.
    /// </summary>
    public int ApplyMultiplier( JobType type , int amout )
    {
        string code = GetCodeMultiplierPromoActive( type );
        if( !string.IsNullOrEmpty(code) )
        {
            int value = _promos[code].value;
            if( value > 0)
            {
                SingletonBehaviour<User>.Instance.EarnStuds((value - 1) * amout);
                SetPromoActive( code, false );
                return (value * amout);
            }
        }
        return 0;
    }
    
    /// <summary>
    /// Returns -1 when no multiplier is active for the job.
    /// </summary>
    public int GetMultiplier( JobType type )
    {
        string code = GetCodeMultiplierPromoActive( type );
        if( !string.IsNullOrEmpty(code) ){
            return _promos[code].value;
        }
        return -1;
    }
    /// <summary>
    /// Deserializes a `PromoList` whose root element is "Promo" and returns its entries. Returns
    /// null when the asset is null.
    /// </summary>
    public PromoDataXML[] Load(TextAsset asset)
	{
		if ( null != asset )
		{
			using (StreamReader sr = new StreamReader(new MemoryStream(asset.bytes)))
			{
				XmlRootAttribute root = new XmlRootAttribute();
                root.ElementName = "Promo";
                root.IsNullable = true;
                
                XmlSerializer serializer = new XmlSerializer(typeof(PromoList), root);
                
				PromoList list = serializer.Deserialize(sr) as PromoList;                
                
				return list.promoList;                
			}
		}
		return null;
	}

    /// <summary>
    /// Builds an alias name to code map. `Dictionary.Add` throws on a duplicate alias name, and the
    /// method returns null when the asset is null.
    /// </summary>
    public Dictionary<string , string> LoadAlias(TextAsset asset)
    {
        if ( null != asset )
        {
            using (StreamReader sr = new StreamReader(new MemoryStream(asset.bytes)))
            {
                XmlRootAttribute root = new XmlRootAttribute();
                root.ElementName = "PromoAlias";
                root.IsNullable = true;
               
                XmlSerializer serializer = new XmlSerializer(typeof(PromoAlias), root);
                
                PromoAlias list = serializer.Deserialize(sr) as PromoAlias;                
                
                Dictionary<string , string> promoAlias = new Dictionary<string, string>();
                foreach(PromoAliasXML item in list.promoAliasList )
                {
                    promoAlias.Add( item.name , item.code );
                }

                return promoAlias;                
            }
        }
        return null;
    }
}
