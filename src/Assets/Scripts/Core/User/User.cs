/*
 * Keeps the player's progress in one persistent singleton and moves it between memory, local
 * storage and the server. Runtime state is split between a UserData record and four in-memory
 * dictionaries for buildings, neighborhoods, minifigs and promos. On save, HandleWillSave flattens
 * the dictionaries into the record's parallel key/value lists, and the record is written to
 * PlayerPrefs (serialized, compressed and wrapped) or to an XML or JSON file. When the user is
 * logged in, the record is also pushed to the server through LegoAPI. On load, the record is read
 * first and HandleDidLoad then rebuilds the dictionaries before onDidLoad fires; LoadUserState
 * also merges the local copy with server state through MergeUserData. In builds that are neither
 * lite nor standalone, the stud balance is the local m_data.studs plus LegoAPI.Instance.Currency.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;
using Lego;

/// <summary>
/// User.
/// </summary>
public class User : IndestructibleSingletonBehaviour<User>
{
    /// <summary>
    /// PlayerPrefs key and file name used whenever no usable id is given; the userId setter, Load's
    /// defaults and FirstPlay all fall back to it.
    /// </summary>
    public const string DEFAULT_ID = "user_default";

    /// <summary>
    /// Selects the PlayerPrefs key or file that Save writes to; Load replaces it with saveId after
    /// reading.
    /// </summary>
    private string m_id = DEFAULT_ID;
    /// <summary>
    /// Session-only values: these three fields are not part of m_data, so Save never stores them.
    /// </summary>
    private string m_currentJobId;
    private string m_currentLevel;
    private int m_currentDifficulty;
    private JobType m_type;
    /// <summary>
    /// The persisted record. Load, LoadUserState and Purge replace it with a new object, so
    /// references taken from it earlier point to the old record after those calls.
    /// </summary>
    private UserData m_data = new UserData();
    /// <summary>
    /// Working copy of building states between loads. Edits here reach storage only when Save runs
    /// HandleWillSave, which copies them into m_data's key/value lists.
    /// </summary>
    private Dictionary<string, BuildingType> m_buildings = new Dictionary<string, BuildingType>();
    private Dictionary<string, bool> m_neighborhoods = new Dictionary<string, bool>();
    private Dictionary<string, bool> m_minifigs = new Dictionary<string, bool>();
    private Dictionary<string, bool> m_promos = new Dictionary<string, bool>();
    /// <summary>
    /// Starting camera position used until SaveCityCameraPosition runs; only its x and z are ever
    /// applied.
    /// </summary>
    private Vector3 m_cityCameraPosition = new Vector3(-148.0f, 0.0f, -94.0f);
    private bool isAutoLoginShown;
    /// <summary>
    /// Stays 0 until SaveCityCameraPosition reads a zoom from a CameraZoom component.
    /// </summary>
    private float m_cityCameraZoom;
    public GarageLoad garage = new GarageLoad();
    public string lastMinifigUnlocked = string.Empty;
    public string lastVehicleUnlocked = string.Empty;
    public bool mute = false;
    /// <summary>
    /// Chooses the storage backend for both Save and Load; OnSingletonAwake forces Prefs on web
    /// player platforms.
    /// </summary>
    public UserSaveFormat format = UserSaveFormat.Prefs;

    /// <summary>
    /// onWillSave fires before the dictionaries are flattened, so handlers can write into the
    /// record being saved; onDidLoad fires after the dictionaries have been rebuilt.
    /// </summary>
    public static event UserDataDelegate onWillSave;
    public static event UserDataDelegate onDidLoad;
    public static event UserDataDelegate onPurge;

    public string userId
    {
        get { return m_id; }
        // For example, an empty string or the literal text "null" both store DEFAULT_ID instead.
        set
        {
            // Verify if the id is valid. An id is invalid if it is null, empty or if it is 'null'.
            if (string.IsNullOrEmpty(value) || value == "null")
                m_id = DEFAULT_ID;    // Fallback to default id. 
            else
                m_id = value;
        }
    }

    /// <summary>
    /// If server state is already loaded and the game isn't standalone, it is merged first. The
    /// later Load call then returns at once when the user is also logged in, so local storage
    /// cannot replace the merged server data.
    /// </summary>
    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        if (!Exists)
            return;

        if (LegoAPI.Instance.isStateLoaded && !GameController.IsStandAlone())
        {
            LoadUserState(LegoAPI.Instance.dataState);
        }

        // On web players Save and Load go through PlayerPrefs instead of a path under
        // Application.dataPath.
        if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
            format = UserSaveFormat.Prefs;

        // Load user full config
        Load();
    }

    /// <summary>
    /// Runs on every scene load, but only when onDidLoad has subscribers. HandleDidLoad rebuilds
    /// the dictionaries from m_data's lists, so dictionary edits made since the last Save or load
    /// are replaced by the stored lists.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (Exists && onDidLoad != null)
        {
            HandleDidLoad(m_data);
            onDidLoad(m_data);

            LegoAPI.Instance.CurrencyBalance();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Moves the value under key "user_dev" to DEFAULT_ID and deletes the old key, overwriting any
    /// existing DEFAULT_ID value. Does nothing if "user_dev" is absent, and does not call
    /// PlayerPrefs.Save itself.
    /// </summary>
    public static void UpdateUserKeyOniOS()
    {
        // Compatibility fix with previous saved data. We need to copy this data as 'user_default' in iOS.
        if (PlayerPrefs.HasKey("user_dev"))
        {
            string userDevData = PlayerPrefs.GetString("user_dev");
            PlayerPrefs.SetString(DEFAULT_ID, userDevData);
            PlayerPrefs.DeleteKey("user_dev");
        }
    }

    /// <summary>
    /// For Prefs the id itself is the PlayerPrefs key; otherwise the result is a file path, for
    /// example id "user_default" with Xml gives &lt;dataPath&gt;/Data/user_default plus the
    /// extension from GetExtentsion.
    /// </summary>
    public static string GetPathForUserFile(string id, UserSaveFormat format)
    {
        if (format == UserSaveFormat.Prefs)
            return id;
        return Path.Combine(Path.Combine(Application.dataPath, "Data"), id + format.GetExtentsion());
    }

    /// <summary>
    /// Pushes m_data to the server without flattening the dictionaries first. Save runs
    /// HandleWillSave before calling this, so dictionary changes are included only when it is
    /// reached through Save.
    /// </summary>
    public void SaveUserState()
    {
        string serializedString = Serializer.SerializeObjectToString(m_data);
        string compressedString = Serializer.Compress(serializedString);

        // The compressed text is wrapped in UserEncapsulateData and serialized again; readers undo
        // this in reverse: deserialize the wrapper, Decompress its Data, then deserialize
        // UserData.
        UserEncapsulateData encapsulateData = new UserEncapsulateData(compressedString);
        string encapsulateString = Serializer.SerializeObjectToString(encapsulateData);

        LegoAPI.Instance.SetState(encapsulateString);
    }

    /// <summary>
    /// First builds a local baseline, then merges server state into it. Each stored string is tried
    /// as the wrapped compressed form, then as a plain UserData string, and finally replaced by an
    /// empty UserData. Afterwards it fires the load events, runs FirstPlay on first play and syncs
    /// studs with TransactionManager.
    /// </summary>
    public void LoadUserState(string xml)
    {
        UserData defaultUserData = null;
        // On first play the baseline comes from the DEFAULT_ID key rather than m_id, so data saved
        // under the default key is what gets merged with the server.
        if (LegoAPI.Instance.isFirstPlay && PlayerPrefs.HasKey(DEFAULT_ID))
        {
            string defaultData = PlayerPrefs.GetString(DEFAULT_ID);
            try
            {
                UserEncapsulateData dataEncapsulate = Serializer.DeserializeStringToObject<UserEncapsulateData>(defaultData);
                string defaultUserDataString = Serializer.Decompress(dataEncapsulate.Data);
                defaultUserData = Serializer.DeserializeStringToObject<UserData>(defaultUserDataString);
            }
            catch (System.Exception)
            {
                // Reads the string as an unwrapped, uncompressed UserData; if that also throws,
                // the baseline is an empty UserData.
                try
                {
                    defaultUserData = Serializer.DeserializeStringToObject<UserData>(defaultData);
                }
                catch (System.Exception)
                {
                    defaultUserData = new UserData();
                }
            }
        }
        else if (PlayerPrefs.HasKey(m_id))
        {
            string oldData = PlayerPrefs.GetString(m_id);
            try
            {
                UserEncapsulateData dataEncapsulate = Serializer.DeserializeStringToObject<UserEncapsulateData>(oldData);
                string defaultUserDataString = Serializer.Decompress(dataEncapsulate.Data);
                defaultUserData = Serializer.DeserializeStringToObject<UserData>(defaultUserDataString);
            }
            catch (System.Exception)
            {
                try
                {
                    defaultUserData = Serializer.DeserializeStringToObject<UserData>(oldData);
                }
                catch (System.Exception)
                {
                    defaultUserData = new UserData();
                }
            }
        }
        else
        {
            defaultUserData = new UserData();
        }

        // An empty or null server string means no merge: the local baseline becomes m_data
        // unchanged.
        if (!string.IsNullOrEmpty(xml))
        {
            try
            {
                UserEncapsulateData dataEncapsulate = Serializer.DeserializeStringToObject<UserEncapsulateData>(xml);
                string userDataString = Serializer.Decompress(dataEncapsulate.Data);
                UserData unmergedUserData = Serializer.DeserializeStringToObject<UserData>(userDataString);
                // MergeUserData keeps server values where they conflict and adds local entries and
                // unlocks that the server lacks.
                m_data = MergeUserData(defaultUserData, unmergedUserData);
            }
            catch (System.Exception)
            {
                try
                {
                    UserData unmergedUserData = Serializer.DeserializeStringToObject<UserData>(xml);
                    m_data = MergeUserData(defaultUserData, unmergedUserData);
                }
                catch (System.Exception)
                {
                    // Server data could not be read in either form: the local baseline is kept and
                    // isLogged is cleared, which stops Save from calling SaveUserState.
                    m_data = defaultUserData;
                    LegoAPI.Instance.isLogged = false;
                }
            }
        }
        else
        {
            m_data = defaultUserData;
        }

        // Dictionaries are rebuilt before listeners run, so handlers see lookups that match the
        // new record.
        HandleDidLoad(m_data);
		if (onDidLoad != null)
        {
            onDidLoad(m_data);
        }

        // Together with isLogged, this flag makes later Load calls return without reading local
        // storage.
        LegoAPI.Instance.isStateLoaded = true;

        // Runs after the merge has read the DEFAULT_ID key, so FirstPlay's overwrite of that key
        // does not affect the record just loaded.
        if (LegoAPI.Instance.isFirstPlay)
        {
            FirstPlay();
        }

        // A positive local balance is passed to Deposit as the whole m_data.studs value; otherwise
        // the server balance is requested.
        if (!GameController.IsLite() && !GameController.IsStandAlone())
        {
            TransactionManager.Instance.SetUser(m_id);
            if (m_data.studs > 0)
                TransactionManager.Instance.Deposit(m_data.studs);
            else
                LegoAPI.Instance.CurrencyBalance();
        }
    }

    /// <summary>
    /// Writes a new UserData under DEFAULT_ID. onWillSave handlers and HandleWillSave fill it from
    /// the current dictionaries and whatever the handlers set, and all other fields keep their
    /// defaults. Clearing isFirstPlay stops LoadUserState from taking the first-play branch again.
    /// </summary>
    public void FirstPlay()
    {
        UserData defaultUserData = new UserData();

        if (onWillSave != null)
        {
            onWillSave(defaultUserData);
        }
        HandleWillSave(defaultUserData);

		// Encapsulating
		string serializeString = Serializer.SerializeObjectToString(defaultUserData);
		string compressedString = Serializer.Compress(serializeString);

		UserEncapsulateData encapsulateData = new UserEncapsulateData(compressedString);

		// Saving
		string xml = Serializer.SerializeObjectToString(encapsulateData);

        PlayerPrefs.SetString(DEFAULT_ID, xml);
        PlayerPrefs.Save();

        LegoAPI.Instance.isFirstPlay = false;
    }

    /// <summary>
    /// Order matters: onWillSave runs before HandleWillSave so handler changes and dictionary
    /// contents both land in m_data. The server push happens only in non-lite builds while logged
    /// in, but the local write below always runs.
    /// </summary>
    public void Save()
    {
        if (onWillSave != null)
        {
            onWillSave.Invoke(m_data);
        }
        HandleWillSave(m_data);

        if (!GameController.IsLite())
        {
            if (LegoAPI.Instance.isLogged)
            {
                // Pending transactions are sent before the state snapshot is pushed.
                TransactionManager.Instance.SendTransactionsToServer();
                SaveUserState();
            }
        }

        switch (format)
        {
            case UserSaveFormat.Prefs:
            {
				// Encapsulating
				string serializeString = Serializer.SerializeObjectToString(m_data);
				string compressedString = Serializer.Compress(serializeString);

				UserEncapsulateData encapsulateData = new UserEncapsulateData(compressedString);

				// Saving
				string xml = Serializer.SerializeObjectToString(encapsulateData);

				// PlayerPrefs.Save writes to disk immediately instead of waiting for application
				// exit.
				PlayerPrefs.SetString(m_id, xml);
				PlayerPrefs.Save();
            }
                break;
            case UserSaveFormat.Xml:
            {
                // FileMode.Create truncates an existing file; the FileStream constructor throws if
                // the Data folder does not exist.
                using(FileStream stream = new FileStream(GetPathForUserFile(m_id, UserSaveFormat.Xml), FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(UserData));
                    serializer.Serialize(stream, m_data);
                }
            }
                break;
            case UserSaveFormat.Json:
            {
            	// Passing false overwrites the file instead of appending to it.
            	using (StreamWriter sw = new StreamWriter(GetPathForUserFile(m_id, UserSaveFormat.Json), false))
				{
					JsonWriter jw = new JsonWriter(sw);
					jw.PrettyPrint = true;

					JsonMapper.ToJson(m_data, jw);
				}
            }
                break;
        }
    }

    /// <summary>
    /// Reads the record stored under loadId, then uses saveId for all later saves, so data can be
    /// copied from one id to another. Null or empty ids become DEFAULT_ID. If nothing is stored
    /// under loadId, m_data keeps its current contents instead of being reset.
    /// </summary>
    public void Load(string loadId = DEFAULT_ID, string saveId = DEFAULT_ID)
    {
        if (GameController.IsLite()) return;
        if (LegoAPI.Instance.isLogged && LegoAPI.Instance.isStateLoaded) return;

        if (string.IsNullOrEmpty(loadId))
            loadId = DEFAULT_ID;

        if (string.IsNullOrEmpty(saveId))
            saveId = DEFAULT_ID;

        string path = GetPathForUserFile(loadId, format);

        switch (format)
        {
            case UserSaveFormat.Prefs:
            {
                    // An empty result means no saved data for this key, and the current m_data is
                    // kept.
                    string login = PlayerPrefs.GetString(loadId, string.Empty);
                    if (!string.IsNullOrEmpty(login))
                    {
                        try
                        {
                            UserEncapsulateData dataEncapsulate = Serializer.DeserializeStringToObject<UserEncapsulateData>(login);
                            string userDataString = Serializer.Decompress(dataEncapsulate.Data);
                            m_data = Serializer.DeserializeStringToObject<UserData>(userDataString);
                        }
                        catch
                        {
                            // Fallback for a plain, unwrapped UserData string; an exception here
                            // leaves this method.
                            m_data = Serializer.DeserializeStringToObject<UserData>(login);
                        }
                    }
            }
                break;
            case UserSaveFormat.Xml:
            {
                if (File.Exists(path))
                {
                    using(FileStream stream = new FileStream(path, FileMode.Open))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(UserData));
                        // The `as` cast yields null when the root is not a UserData; the null
                        // check after the switch replaces that with a new record.
                        m_data = serializer.Deserialize(stream) as UserData;
                    }
                }
            }
                break;
            case UserSaveFormat.Json:
            {
                if (File.Exists(path))
                {
                    using(StreamReader streamReader = new StreamReader(path))
                    {
                        m_data = JsonMapper.ToObject<UserData>(streamReader);
                    }
                }
            }
                break;
        }

		if (m_data == null)
        {
            m_data = new UserData();
        }
		else
		{
			// Resizes wins to the number of JobType values, padding with 0 or truncating. For
			// example, 3 saved entries with 5 job types give [a,b,c,0,0], which keeps GetWins
			// indexes in range.
			if (m_data.wins.Length != Enum.GetValues(typeof(JobType)).Length)
			{
				int[] oldWins = new int[Enum.GetValues(typeof(JobType)).Length];
				for (int i = 0; i < oldWins.Length; i++)
				{
					if (i < m_data.wins.Length)
						oldWins[i] = m_data.wins[i];
					else
						oldWins[i] = 0;
				}
				m_data.wins = new int[Enum.GetValues(typeof(JobType)).Length];
				for (int i = 0; i < oldWins.Length; i++)
				{
					m_data.wins[i] = oldWins[i];
				}
			}

			// Same resizing for minigameTutorial, padding new entries with false.
			if (m_data.minigameTutorial.Length != Enum.GetValues(typeof(JobType)).Length)
			{
				bool[] oldMinigameTutorial = new bool[Enum.GetValues(typeof(JobType)).Length];
				for (int i = 0; i < oldMinigameTutorial.Length; i++)
				{
					if (i < m_data.minigameTutorial.Length)
						oldMinigameTutorial[i] = m_data.minigameTutorial[i];
					else
						oldMinigameTutorial[i] = false;
				}
				m_data.minigameTutorial = new bool[Enum.GetValues(typeof(JobType)).Length];
				for (int i = 0; i < oldMinigameTutorial.Length; i++)
				{
					m_data.minigameTutorial[i] = oldMinigameTutorial[i];
				}
			}
		}

        // Assigned after reading, so a failed deserialization above leaves m_id unchanged.
        m_id = saveId;

        HandleDidLoad(m_data);
        if (onDidLoad != null)
        {
            onDidLoad(m_data);
        }
    }

    /// <summary>
    /// Resets progress to an empty record and empties the dictionaries. Only the PlayerPrefs key is
    /// deleted: XML or JSON files and server state are left as they are. onPurge fires before
    /// onDidLoad.
    /// </summary>
    public void Purge()
    {
        if (!string.IsNullOrEmpty(m_id))
        {
            m_data = new UserData();
            HandleDidLoad(m_data);
            if (PlayerPrefs.HasKey(m_id))
            {
                PlayerPrefs.DeleteKey(m_id);
                PlayerPrefs.Save();

            }

            if( onPurge != null )
            {
                onPurge(m_data);
            }

            if( onDidLoad != null )
            {
                onDidLoad(m_data);
            }
        }
    }

    /// <summary>
    /// Replaces data with the file's contents, or with null if the root is not a UserData; throws
    /// if the file is missing.
    /// </summary>
    private void DeserializeXml(string path, ref UserData data)
    {
        using (FileStream stream = new FileStream(path, FileMode.Open))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(UserData));
            data = serializer.Deserialize(stream) as UserData;
        }
    }

    /// <summary>
    /// Replaces data with the JSON file's contents; throws if the file is missing.
    /// </summary>
    private void DeserializeJson(string path, ref UserData data)
    {
        using(StreamReader streamReader = new StreamReader(path))
        {
            data = JsonMapper.ToObject<UserData>(streamReader);
        }
    }

    /// <summary>
    /// Unknown ids report None, so an unset building cannot be told apart from one explicitly set
    /// to None.
    /// </summary>
    public BuildingType GetBuildingType(string id)
    {
        if (m_buildings.ContainsKey(id))
        {
            return m_buildings[id];
        }
        return BuildingType.None;
    }

    /// <summary>
    /// Add-or-replace on the in-memory map; the change is stored only when Save flattens the
    /// dictionaries.
    /// </summary>
    public void SetBuildingType(string id, BuildingType type)
    {
        if (m_buildings.ContainsKey(id))
        {
            m_buildings[id] = type;
        }
        else
        {
            m_buildings.Add(id, type);
        }
    }

    public void SetCurrentJob(string id)
    {
        m_currentJobId = id;
    }

    /// <summary>
    /// The finished job is stored in m_data and the current job is cleared to an empty string.
    /// </summary>
    public void SetLastCompletedJob(string id)
    {
        m_data.lastCompletedJob = id;
        m_currentJobId = string.Empty;
    }

    /// <summary>
    /// Only x and z are kept, so LoadCityCameraPosition leaves the target's height alone.
    /// GetComponent returns null when no CameraZoom is attached, and reading targetZoom then
    /// throws.
    /// </summary>
    public void SaveCityCameraPosition(GameObject obj)
    {
        m_cityCameraPosition = new Vector3(obj.transform.position.x, 0.0f, obj.transform.position.z);
        m_cityCameraZoom = obj.GetComponent<CameraZoom>().targetZoom;
    }

    public void LoadCityCameraPosition(GameObject obj)
    {
        Vector3 newCamPos = obj.transform.position;
        newCamPos.x = m_cityCameraPosition.x;
        newCamPos.z = m_cityCameraPosition.z;
        obj.transform.position = newCamPos;

        // SendMessage calls SetZoom on every component of the object that defines it; with the
        // default options Unity logs an error if none does.
        obj.SendMessage("SetZoom", m_cityCameraZoom);
    }

    public bool AutoLoginShown
    {
        get { return isAutoLoginShown; }
        set { isAutoLoginShown = value; }
    }

    public JobType CurrentJobType
    {
        get { return m_type; }
        set { m_type = value; }
    }

    /// <summary>
    /// The index is not checked here; Load keeps wins as long as JobType, and an index outside that
    /// range throws.
    /// </summary>
    public int GetWins(int jobTypeIndex)
    {
        return m_data.wins[jobTypeIndex];
    }

    public string GetLastCompletedJob()
    {
        return m_data.lastCompletedJob;
    }

    public string GetCurrentJob()
    {
        return m_currentJobId;
    }

    public void SetCurrentLevel(string levelName)
    {
        m_currentLevel = levelName;
    }

    public string GetCurrentLevel()
    {
        return m_currentLevel;
    }

    public void SetCurrentDifficulty(int difficutly)
    {
        m_currentDifficulty = difficutly;
    }

    public int GetCurrentDifficutly()
    {
        return m_currentDifficulty;
    }

    public void SetLastCompletedLevel(string levelName)
    {
        m_data.lastCompletedLevel = levelName;
    }

    public string GetLastCompletedLevel()
    {
        return m_data.lastCompletedLevel;
    }

    /// <summary>
    /// string.Compare is case-sensitive here, and two null names count as equal, so this returns
    /// true before any level has been set or completed.
    /// </summary>
    public bool CurrentIsEqualToLastLevel()
    {
        if (string.Compare(m_currentLevel, m_data.lastCompletedLevel) == 0)
            return true;

        return false;
    }

    /// <summary>
    /// Ids never set report locked.
    /// </summary>
    public bool GetNeighborhoodUnlocked(string id)
    {
        if (m_neighborhoods.ContainsKey(id))
        {
            return m_neighborhoods[id];
        }
        return false;
    }

    public void SetNeighborhoodUnlocked(string id, bool unlocked)
    {
        if (m_neighborhoods.ContainsKey(id))
        {
            m_neighborhoods[id] = unlocked;
        }
        else
        {
            m_neighborhoods.Add(id, unlocked);
        }
    }

    public bool GetMinifigUnlocked(string id)
    {
        if (m_minifigs.ContainsKey(id))
        {
            return m_minifigs[id];
        }
        return false;
    }

    public void SetMinifigUnlocked(string id, bool unlocked)
    {
        if(m_minifigs.ContainsKey(id))
        {
            m_minifigs[id] = unlocked;
        }
        else
        {
            m_minifigs.Add(id, unlocked);
        }
    }

    /// <summary>
    /// Returns the record's own array, so changes to its elements change m_data directly.
    /// </summary>
    public CustomMinifigData[] GetCustomMinifigs()
    {
        return m_data.customMinifigs;
    }

    public bool GetPromoUnlocked(string code)
    {
        if (m_promos.ContainsKey(code))
        {
            return m_promos[code];
        }
        return false;
    }

    public void SetPromoUnlocked(string code, bool unlocked)
    {
        if (m_promos.ContainsKey(code))
        {
            m_promos[code] = unlocked;
        }
        else
        {
            m_promos.Add(code, unlocked);
        }
    }

    /// <summary>
    /// Keeps activePromos free of duplicates. The list lives in m_data itself, so the next Save
    /// persists it without going through HandleWillSave.
    /// </summary>
    public void SetPromoActive(string code, bool active)
    {
        if (active)
        {
            if (!m_data.activePromos.Contains(code))
            {
                m_data.activePromos.Add(code);
            }
        }
        else if (m_data.activePromos.Contains(code))
        {
            m_data.activePromos.Remove(code);
        }
    }

    public bool GetPromoActive(string code)
    {
        return m_data.activePromos.Contains(code);
    }

    /// <summary>
    /// In builds that are neither lite nor standalone the balance is local plus server currency,
    /// for example 30 + 120 = 150; GetUntrackStuds returns only the local part.
    /// </summary>
    public int GetStuds()
    {
        if (!GameController.IsLite() && !GameController.IsStandAlone())
            return m_data.studs + LegoAPI.Instance.Currency;
        return m_data.studs;
    }
	
	public int GetUntrackStuds()
	{
		return m_data.studs;
	}

    public int GetLifetimeStuds()
    {
        return m_data.lifetimeStuds;
    }

    /// <summary>
    /// lifetimeStuds grows only through EarnStuds; spending never lowers it.
    /// </summary>
    public bool HasLifetimeStuds(int amount)
    {
        return m_data.lifetimeStuds >= amount;
    }

    public bool HasStuds(int amount)
    {
        if (!GameController.IsLite() && !GameController.IsStandAlone())
            return m_data.studs + LegoAPI.Instance.Currency >= amount;
        return m_data.studs >= amount;
    }

    /// <summary>
    /// Unlike AddStuds, this also raises lifetimeStuds and broadcasts "EarnStuds". A negative
    /// amount returns false and changes nothing.
    /// </summary>
    public bool EarnStuds(int amount)
    {
        if (AddStuds(amount))
        {
            m_data.lifetimeStuds += amount;
            Messenger<int>.Broadcast("EarnStuds", amount, MessengerMode.DONT_REQUIRE_LISTENER);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Deposit receives the whole local balance after the addition, not the amount added: for
    /// example, studs 40 plus 10 gives Deposit(50).
    /// </summary>
    public bool AddStuds(int amount)
    {
        if (amount < 0)
            return false;
        
        m_data.studs += amount;

        if (!GameController.IsLite() && !GameController.IsStandAlone())
        {
            TransactionManager.Instance.Deposit(m_data.studs);
        }

        return true;
    }

    /// <summary>
    /// Spends local studs first. If they are short in a full build, the shortfall is withdrawn from
    /// server currency, provided Currency covers it. Negative amounts and shortfalls that cannot be
    /// covered return false without changing the balance; an amount of 0 returns true.
    /// </summary>
    public bool RemoveStuds(int amount)
    {
        if (amount < 0)
            return false;

        if (m_data.studs >= amount)
        {
            m_data.studs -= amount;
        }
        else if (!GameController.IsLite() && !GameController.IsStandAlone())
        {
            if (LegoAPI.Instance.Currency >= (amount - m_data.studs))
            {
				TransactionManager.Instance.Withdraw(Mathf.Max(0, amount - m_data.studs));
                m_data.studs -= amount;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// The sign of amount is ignored and the local balance floors at 0; Save persists the result.
	/// </summary>
	public void TransferStudsToCurrency(int amount)
	{
		LegoAPI.Instance.Currency += Mathf.Abs(amount);
		m_data.studs = Mathf.Max(0, m_data.studs - Mathf.Abs(amount));
		
		Save();
	}
	
	/// <summary>
	/// The sign of amount is ignored; Save persists the result.
	/// </summary>
	public void TransferCurrencyToStuds(int amount)
	{
		LegoAPI.Instance.Currency -= Mathf.Abs(amount);
		m_data.studs += Mathf.Abs(amount);
		
		Save();
	}

    public TutorialStage GetTutorialStage()
    {
        return m_data.tutorialStage;
    }

    /// <summary>
    /// "CompleteTutorial" is broadcast only for the Completed stage and does not require a
    /// listener.
    /// </summary>
    public void SetTutorialStage(TutorialStage stage)
    {
        m_data.tutorialStage = stage;

        if (stage == TutorialStage.Completed)
        {
            Messenger.Broadcast("CompleteTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// ToIndex selects the slot; Load keeps the array as long as JobType, so every JobType value
    /// has an entry.
    /// </summary>
    public bool GetMinigameTutorialCompleted(JobType job)
    {
        return m_data.minigameTutorial[job.ToIndex()];
    }

    // Method does the transformation
    // from Dictionary to a two lists of Keys and Values
    private void HandleWillSave(UserData data)
    {
        // Convert buildings
        List<BuildingType> buildingValuesBuilding;
        // BuildingType values are written as ints in buildingValues and cast back in
        // HandleDidLoad. Each call replaces the key and value lists on data with new lists.
        ConvertToKeyValuesList(m_buildings, out data.buildingKeys, out buildingValuesBuilding);
        data.buildingValues = new List<int>();
        foreach (BuildingType type in buildingValuesBuilding)
        {
            data.buildingValues.Add((int)type);
        }

        // Convert Neighborhoods
        ConvertToKeyValuesList(m_neighborhoods, out data.neighborhoodKeys, out data.neighborhoodValues);

        // Convert Minifigs
        ConvertToKeyValuesList(m_minifigs, out data.minifigKeys, out data.minifigValues);

        // Convert Promotions
        ConvertToKeyValuesList(m_promos, out data.promoKeys, out data.promoValues);
    }

    // Method does the transformation
    // from two lists of Keys and Values
    // to a Dictionary
    private void HandleDidLoad(UserData data)
    {
        // Convert Buildings
        // first convert to a dictionary type key -> int type
        Dictionary<string, int> tempDictionary = ConvertToDictionary(data.buildingKeys, data.buildingValues);
        // Convert building type int -> BuildingType
        m_buildings = new Dictionary<string, BuildingType>();
        // Ints are cast straight back to BuildingType; a C# enum cast accepts values that match no
        // named member without error.
        foreach (KeyValuePair<string, int> pair in tempDictionary)
        {
            m_buildings.Add(pair.Key, (BuildingType)pair.Value);
        }

        // Convert neighborhood
        m_neighborhoods = ConvertToDictionary(data.neighborhoodKeys, data.neighborhoodValues);

        // Convert minifigs
        m_minifigs = ConvertToDictionary(data.minifigKeys, data.minifigValues);

        // Convert Promotions
        m_promos = ConvertToDictionary(data.promoKeys, data.promoValues);
    }

    /// <summary>
    /// The first occurrence of a repeated key wins, for example keys [a,b,a] and values [1,2,3]
    /// give {a:1,b:2}. values needs at least keys.Count entries, extra values are ignored, and null
    /// lists throw.
    /// </summary>
    public Dictionary<K,V> ConvertToDictionary<K,V>(List<K> keys, List<V> values)
    {
        Dictionary<K,V> dictionary = new Dictionary<K,V>();
        for (int i = 0; i<keys.Count; i++)
        {
            if (!dictionary.ContainsKey(keys[i]))
            {
                dictionary.Add(keys[i], values[i]);
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Both lists are always new and stay index-aligned in dictionary enumeration order; an empty
    /// dictionary gives two empty lists.
    /// </summary>
    public void ConvertToKeyValuesList<K,V>(Dictionary<K,V> dictionary, out List<K> keys, out List<V> values)
    {
        keys = new List<K>();
        values = new List<V>();
        foreach (KeyValuePair<K,V> pair in dictionary)
        {
            keys.Add(pair.Key);
            values.Add(pair.Value);
        }
    }

    /// <summary>
    /// Combines local and server records field by field, generally keeping the greater progress
    /// from either side. Several merged collections are the remote record's own list or array
    /// objects, so appending local entries also changes remoteData.
    /// </summary>
    private UserData MergeUserData(UserData localData, UserData remoteData)
    {
        UserData mergedUserData = new UserData();

        // active promos
        mergedUserData.activePromos = remoteData.activePromos;
        // Union of active promos: remote's entries first, then local ones it lacks.
        for (int i = 0; i < localData.activePromos.Count; ++i)
        {
            if (!mergedUserData.activePromos.Contains(localData.activePromos[i]))
            {
                mergedUserData.activePromos.Add(localData.activePromos[i]);
            }
        }

        // buildings key/value
        Dictionary<string, int> remoteBuildingKeyValues = ConvertToDictionary(remoteData.buildingKeys, remoteData.buildingValues);
        // On a key conflict the remote building type wins, and local-only keys are added: remote
        // {a:2} with local {a:1,b:3} gives {a:2,b:3}.
        Dictionary<string, int> localBuildingKeyValues = ConvertToDictionary(localData.buildingKeys, localData.buildingValues);
        foreach (KeyValuePair<string, int> pair in localBuildingKeyValues)
        {
            if (!remoteBuildingKeyValues.ContainsKey(pair.Key))
            {
                remoteBuildingKeyValues.Add(pair.Key, pair.Value);
            }
        }
        ConvertToKeyValuesList(remoteBuildingKeyValues, out mergedUserData.buildingKeys, out mergedUserData.buildingValues);

        // Promotions key/value
        Dictionary<string, bool> remotePromoKeyValues = ConvertToDictionary(remoteData.promoKeys, remoteData.promoValues);
        // An unlock on either side wins: remote false with local true gives true, and remote true
        // with local false stays true.
        Dictionary<string, bool> localPromoKeyValues = ConvertToDictionary(localData.promoKeys, localData.promoValues);
        foreach (KeyValuePair<string, bool> pair in localPromoKeyValues)
        {
            if (remotePromoKeyValues.ContainsKey(pair.Key))
            {
                if (localPromoKeyValues[pair.Key])
                {
                    remotePromoKeyValues[pair.Key] = localPromoKeyValues[pair.Key];
                }
            }
            else
            {
                remotePromoKeyValues.Add(pair.Key, pair.Value);
            }
        }

        ConvertToKeyValuesList(remotePromoKeyValues, out mergedUserData.promoKeys, out mergedUserData.promoValues);

		// completed challenges
        mergedUserData.completed = remoteData.completed;
        // A local challenge is appended only when CompareWith matches no remote entry.
        for (int i = 0; i < localData.completed.Count; ++i)
        {
            bool has = false;
            for (int j = 0; j < remoteData.completed.Count; ++j)
            {
                if (localData.completed[i].CompareWith(remoteData.completed[j]))
                {
                    has = true;
                    break;
                }
            }

            if (!has)
            {
                mergedUserData.completed.Add(localData.completed[i]);
            }
        }

		// custom minifigs
		if (remoteData.customMinifigs.Length < localData.customMinifigs.Length)
		{
            // The merged array takes the longer length; when the remote array is at least as long,
            // the merged record uses the remote array itself.
            mergedUserData.customMinifigs = new CustomMinifigData[localData.customMinifigs.Length];
            for (int i = 0; i < remoteData.customMinifigs.Length; ++i)
			{
                mergedUserData.customMinifigs[i] = remoteData.customMinifigs[i];
			}
		}
		else
		{
			mergedUserData.customMinifigs = remoteData.customMinifigs;
		}
        for (int i = 0; i < localData.customMinifigs.Length; ++i)
        {
            // A default slot in the merged array is filled from a non-default local minifig at the
            // same index.
            if (mergedUserData.customMinifigs[i].IsDefault() && !localData.customMinifigs[i].IsDefault())
            {
                mergedUserData.customMinifigs[i] = localData.customMinifigs[i];
            }
        }

        // Last completed job and level are not merged; both start empty.
        mergedUserData.lastCompletedJob = string.Empty;
        mergedUserData.lastCompletedLevel = string.Empty;

		// studs and lifetime studs
        mergedUserData.studs = remoteData.studs >= localData.studs ? remoteData.studs : localData.studs;
        // The same larger-value rule applies to lifetimeStuds and to tutorialStage, which is
        // compared by enum order.
        mergedUserData.lifetimeStuds = remoteData.lifetimeStuds >= localData.lifetimeStuds ? remoteData.lifetimeStuds : localData.lifetimeStuds;

		// tutorial stage
        mergedUserData.tutorialStage = remoteData.tutorialStage >= localData.tutorialStage ? remoteData.tutorialStage : localData.tutorialStage;

		// lite vehicles
        mergedUserData.liteVehicles = remoteData.liteVehicles;
        // Vehicles are matched by name; a local unlock sets a locked remote entry to unlocked, and
        // local vehicles with no match are appended.
        for (int i = 0; i < localData.liteVehicles.Count; ++i)
        {
            bool has = false;
            for (int j = 0; j < remoteData.liteVehicles.Count; ++j)
            {
                if (localData.liteVehicles[i].name == mergedUserData.liteVehicles[j].name)
                {
                    if (!mergedUserData.liteVehicles[j].unlocked)
                    {
                        mergedUserData.liteVehicles[j].unlocked = localData.liteVehicles[i].unlocked;
                    }

                    has = true;
                    break;
                }
            }

            if (!has)
            {
                mergedUserData.liteVehicles.Add(localData.liteVehicles[i]);
            }
        }

		// minifigs key/value
        Dictionary<string, bool> remoteMinifigKeyValues = ConvertToDictionary(remoteData.minifigKeys, remoteData.minifigValues);
        // Same rule as promos: an unlocked minifig on either side stays unlocked, and local-only
        // keys are added.
        Dictionary<string, bool> localMinifigKeyValues = ConvertToDictionary(localData.minifigKeys, localData.minifigValues);
        foreach (KeyValuePair<string, bool> pair in localMinifigKeyValues)
        {
            if (remoteMinifigKeyValues.ContainsKey(pair.Key))
            {
                if (localMinifigKeyValues[pair.Key])
                {
                    remoteMinifigKeyValues[pair.Key] = localMinifigKeyValues[pair.Key];
                }
            }
            else
            {
                remoteMinifigKeyValues.Add(pair.Key, pair.Value);
            }
        }

        ConvertToKeyValuesList(remoteMinifigKeyValues, out mergedUserData.minifigKeys, out mergedUserData.minifigValues);

		// mission
        mergedUserData.missions = remoteData.missions;
        // Same rule as completed challenges: local missions with no CompareWith match are
        // appended.
        for (int i = 0; i < localData.missions.Count; ++i)
        {
            bool has = false;
            for (int j = 0; j < remoteData.missions.Count; ++j)
            {
                if (localData.missions[i].CompareWith(remoteData.missions[j]))
                {
                    has = true;
                    break;
                }
            }

            if (!has)
            {
                mergedUserData.missions.Add(localData.missions[i]);
            }
        }

		// minigame tutorial
		if (remoteData.minigameTutorial.Length < localData.minigameTutorial.Length)
		{
            // Per-index OR over the longer length: remote [true,false] with local
            // [false,true,true] gives [true,true,true].
            mergedUserData.minigameTutorial = new bool[localData.minigameTutorial.Length];
            for (int i = 0; i < remoteData.minigameTutorial.Length; ++i)
			{
                mergedUserData.minigameTutorial[i] = remoteData.minigameTutorial[i];
			}
		}
		else
		{
			mergedUserData.minigameTutorial = remoteData.minigameTutorial;
		}
        for (int i = 0; i < localData.minigameTutorial.Length; ++i)
        {
            if (!mergedUserData.minigameTutorial[i] && localData.minigameTutorial[i])
            {
                mergedUserData.minigameTutorial[i] = localData.minigameTutorial[i];
            }
        }

		// neighborhood key/value
        Dictionary<string, bool> remoteNeighborhoodKeyValues = ConvertToDictionary(remoteData.neighborhoodKeys, remoteData.neighborhoodValues);
        // Same unlock-wins rule for neighborhoods.
        Dictionary<string, bool> localNeighborhoodKeyValues = ConvertToDictionary(localData.neighborhoodKeys, localData.neighborhoodValues);
        foreach (KeyValuePair<string, bool> pair in localNeighborhoodKeyValues)
        {
            if (remoteNeighborhoodKeyValues.ContainsKey(pair.Key))
            {
                if (localNeighborhoodKeyValues[pair.Key])
                {
                    remoteNeighborhoodKeyValues[pair.Key] = localNeighborhoodKeyValues[pair.Key];
                }
            }
            else
            {
                remoteNeighborhoodKeyValues.Add(pair.Key, pair.Value);
            }
        }

        ConvertToKeyValuesList(remoteNeighborhoodKeyValues, out mergedUserData.neighborhoodKeys, out mergedUserData.neighborhoodValues);

		// vehicles unlocking 
		if (remoteData.vehicleCategories.Length < localData.vehicleCategories.Length)
		{
            // Categories are paired by index; a slot that is null in the merged array takes the
            // local category whole.
            mergedUserData.vehicleCategories = new VehicleCategory[localData.vehicleCategories.Length];
            for (int i = 0; i < remoteData.vehicleCategories.Length; ++i)
			{
                mergedUserData.vehicleCategories[i] = remoteData.vehicleCategories[i];
			}
		}
		else
		{
            mergedUserData.vehicleCategories = remoteData.vehicleCategories;
		}
        for (int i = 0; i < localData.vehicleCategories.Length; ++i)
        {
            VehicleCategory localCategory = localData.vehicleCategories[i];
            VehicleCategory mergedCategory = mergedUserData.vehicleCategories[i];
            if (localCategory != null)
            {
                if (mergedCategory == null)
                {
                    mergedUserData.vehicleCategories[i] = localCategory;
                }
                else
                {
                    // Vehicles, customs and promotions are also paired by index, so the merged
                    // category needs at least as many entries as the local one at each level.
                    for (int j = 0; j < localCategory.vehicles.Count; ++j)
                    {
                        if (localCategory.vehicles[j].unlocked)
                        {
                            mergedCategory.vehicles[j].unlocked = localCategory.vehicles[j].unlocked;
                            mergedCategory.vehicles[j].reward = localCategory.vehicles[j].reward;

                            // count keeps the larger value, and current is recomputed after each
                            // unlocked vehicle is copied in.
                            mergedCategory.count = mergedCategory.count < localCategory.count ? localCategory.count : mergedCategory.count;
                            mergedCategory.current = mergedCategory.GetNextUnlockableVehicleName();

                            for (int k = 0; k < localCategory.vehicles[j].customs.Count; ++k)
                            {
                                if (localCategory.vehicles[j].customs[k].unlocked)
                                {
                                    mergedCategory.vehicles[j].customs[k].CopyFrom(localCategory.vehicles[j].customs[k]);
                                }
                            }
                        }
                    }

                    // Unlocked local promotions and their unlocked customs are copied into the
                    // same indexes, without touching count or current.
                    for (int j = 0; j < localCategory.promotions.Count; ++j)
                    {
                        if (localCategory.promotions[j].unlocked)
                        {
                            mergedCategory.promotions[j].unlocked = localCategory.promotions[j].unlocked;
                            mergedCategory.promotions[j].reward = localCategory.promotions[j].reward;

                            for (int k = 0; k < localCategory.promotions[j].customs.Count; ++k)
                            {
                                if (localCategory.promotions[j].customs[k].unlocked)
                                {
                                    mergedCategory.promotions[j].customs[k].CopyFrom(localCategory.promotions[j].customs[k]);
                                }
                            }
                        }
                    }
                }
            }
        }

		// wins
		if (remoteData.wins.Length < localData.wins.Length)
		{
            // Per-index maximum over the longer length: remote [2,5] with local [3,1,4] gives
            // [3,5,4].
            mergedUserData.wins = new int[localData.wins.Length];
            for (int i = 0; i < remoteData.wins.Length; ++i)
			{
                mergedUserData.wins[i] = remoteData.wins[i];
			}
		}
		else
		{
			mergedUserData.wins = remoteData.wins;
		}
		for (int i = 0; i < localData.wins.Length; ++i)
		{
			if (mergedUserData.wins[i] < localData.wins[i])
			{
				mergedUserData.wins[i] = localData.wins[i];
			}
		}

        // Lots are matched by lotID and items by index. A local item fills a merged slot only when
        // the spot ids match and the merged item is named "Empty". Local lots with no match are
        // appended, and the merged lot needs at least as many items as the local one.
        mergedUserData.buildingItemLots = remoteData.buildingItemLots;
        for (int i = 0; i < localData.buildingItemLots.Count; ++i)
        {
            bool has = false;
            for (int j = 0; j < mergedUserData.buildingItemLots.Count; ++j)
            {
                if (localData.buildingItemLots[i].lotID == mergedUserData.buildingItemLots[j].lotID)
                {
                    has = true;
                    // fill empty spots with the local item
                    for (int k = 0; k < localData.buildingItemLots[i].items.Count; ++k)
                    {
                        if (localData.buildingItemLots[i].items[k].spotID == mergedUserData.buildingItemLots[j].items[k].spotID &&
                            mergedUserData.buildingItemLots[j].items[k].name == "Empty")
                        {
                            mergedUserData.buildingItemLots[j].items[k] = localData.buildingItemLots[i].items[k];
                        }
                    }
                }
            }

            if (!has)
            {
                mergedUserData.buildingItemLots.Add(localData.buildingItemLots[i]);
            }
        }

        // The remote record should not be reused after this call, since the merged record shares
        // and has extended several of its collections.
        return mergedUserData;
    }
}
