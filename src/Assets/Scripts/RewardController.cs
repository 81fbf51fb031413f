/*
 * Shows one pending reward popup at a time, for unlocked vehicles or completed missions, and
 * grants what a mission gives. Start and every CheckRewards message look for pending rewards,
 * vehicles first, and only in the City, Arctic and Swamp levels. A CompleteMission message rewards
 * that mission at once. Each reward is marked done and saved before its popup is built, so a later
 * check does not show it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardController : MonoBehaviour 
{
    public GameObject UIMissionReward;
    public GameObject UIVehicleReward;

    private GameObject reward;

    List<MissionData> completed = new List<MissionData>();

    /// <summary>
    /// Each subscription here is removed in OnDestroy, so the shared event and messenger don't keep
    /// calling a destroyed controller.
    /// </summary>
    void Awake()
    {
        User.onDidLoad += HandleUserDidLoad;
        Messenger<string>.AddListener("CompleteMission", OnCompleteMission);
        Messenger.AddListener ("CheckRewards", OnCheckRewards);
    }

    void OnDestroy ()
    {
        User.onDidLoad -= HandleUserDidLoad;
        Messenger<string>.RemoveListener("CompleteMission", OnCompleteMission);
        Messenger.RemoveListener ("CheckRewards", OnCheckRewards);
    }

    void HandleUserDidLoad (UserData data)
    {
        // Takes the user's list itself, so rewarded flags set below change the same MissionData
        // objects.
        completed = data.completed;
    }
	
    void Start()
    {
        OnCheckRewards();
    }

    void OnCheckRewards()
    {
        if (Application.loadedLevelName != "City" &&
            Application.loadedLevelName != "Arctic" &&
            Application.loadedLevelName != "Swamp")
                return;

        // check vehicles first
        if(CheckVehicleRewards())
            return;

        if(CheckMissionRewards())
            return;
    }

    /// <summary>
    /// Rewards only the first unrewarded mission in the list and returns true, so one check shows
    /// at most one popup; an existing mission popup is destroyed first.
    /// </summary>
    bool CheckMissionRewards()
    {
        foreach(MissionData d in completed)
        {
            if(!d.rewarded)
            {
                // not rewarded yet !
                UIMissionReward reward = FindObjectOfType (typeof(UIMissionReward)) as UIMissionReward;
                if(reward != null)
                {
                    Destroy (reward.gameObject);
                }

                d.rewarded = true;
                User.Instance.Save();

                StartCoroutine(CreateMissionReward(d));

                return true;
            }
        }

        return false;
    }

    void OnCompleteMission (string id)
    {
        // Ignores ids with no completed mission or one already rewarded.
        MissionData mission = MissionController.Instance.GetCompletedMission(id);
        if(null != mission && !mission.rewarded)
        {
            mission.rewarded = true;
            User.Instance.Save();
            
            StartCoroutine("CreateMissionReward", mission);
        }
    }

    /// <summary>
    /// After a 0.36 s delay, shows the mission popup labelled count/count, for example "3/3" when
    /// the default mission reports 3 missions, or "1/1" with no default mission. A minifig the
    /// catalogue knows and the user has not unlocked is unlocked and logged to analytics. Otherwise
    /// the popup shows studs, which are added to the user.
    /// </summary>
    IEnumerator CreateMissionReward(MissionData data)
    {
        yield return new WaitForSeconds(0.36f);

        MissionData def = MissionController.Instance.GetDefaultMission(data.id);
        int total = null != def ? def.GetMissionsCount() : 1;

        GameObject ui = Instantiate (UIMissionReward, Vector3.one * 1000f, Quaternion.identity) as GameObject;
        ui.GetComponent<UIMissionReward>().label.text = total.ToString () + "/" + total.ToString ();
        ui.GetOrAddComponent<EnableBlurMainCamera>();

        // reward with minifig ?
        if(MinifigFactory.Instance.Exists(data.minifig) && 
           !User.Instance.GetMinifigUnlocked(data.minifig))
        {
            User.Instance.SetMinifigUnlocked(data.minifig, true);
            User.Instance.Save();

            ui.GetComponent<UIMissionReward>().CreateMinifig(data.minifig);

            Dictionary<string, string> analyticData = new Dictionary<string, string>();
            analyticData.Add("category", "Minifig");
            analyticData.Add("action", "Unlocked");
            analyticData.Add("label", data.minifig);
            AnalyticsManager.Instance.LogEvent (analyticData);
        }
        else
        {
            // In the studs case, the popup's LoadLevelOnClick is replaced by a
            // DestroyTargetOnClick on the same object, aimed at the popup.
            LoadLevelOnClick click = ui.GetComponentInChildren<LoadLevelOnClick>();
            DestroyTargetOnClick destroy = click.gameObject.AddComponent<DestroyTargetOnClick>();
            Destroy (click);

            destroy.target = ui;

            ui.GetComponent<UIMissionReward>().CreateStuds(data.studs);
            User.Instance.EarnStuds(data.studs);
            User.Instance.Save();
        }

        // play sound
        Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.UnlockedElement, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// The copy is deactivated while its label and popup are set up and then reactivated, so its
    /// components' OnEnable handlers run again with the data in place.
    /// </summary>
    void CreateVehicleReward(int category, VehicleData vehicle)
    {
        GameObject copy = Instantiate(UIVehicleReward) as GameObject;
        copy.GetOrAddComponent<EnableBlurMainCamera>();
        
        copy.SetActive(false);

        copy.GetComponent<UIVehicles>().label.text = vehicle.cost.ToString() + "/" + vehicle.cost.ToString (); 
        copy.GetComponent<UIVehicles>().CreatePopUp(category, vehicle);
        
        copy.SetActive(true);
    }

    bool CheckVehicleRewards()
    {
        VehicleCategory[] categories = VehiclePartController.Instance.GetVehicleCategories();
        
        // skip normal category
        for(int i = 1; i < categories.Length; i++)
        {
            if(null != categories[i])
            {
                for(int v = 0; v < categories[i].vehicles.Count; v++)
                {
                    // The first flagged vehicle found is cleared, saved as the garage selection
                    // and last unlocked vehicle, and shown; returning true stops OnCheckRewards
                    // before mission rewards.
                    if(categories[i].vehicles[v].reward)
                    {
                        // set as not done
                        categories[i].vehicles[v].reward = false;
                        
                        // set as last unlocked
                        User.Instance.lastVehicleUnlocked = categories[i].vehicles[v].name;
                        User.Instance.garage.category = (VehicleType) i;
                        User.Instance.garage.vehicle = categories[i].vehicles[v].name;
                        User.Instance.Save();
                        
                        // create reward
                        CreateVehicleReward(i, categories[i].vehicles[v]);
                        
                        Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.UnlockedElement, MessengerMode.DONT_REQUIRE_LISTENER);
                        
                        return true;
                    }
                }
            }
        }
        
        return false;
    }
}
