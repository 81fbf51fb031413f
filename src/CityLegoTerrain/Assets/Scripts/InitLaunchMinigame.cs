/*
 * Fills in and shows the difficulty-selection popup for one job type. A SetupMinigame message
 * carries the job type. The handler asks MinigameLauncher which difficulty is unlocked, disables
 * every grid item, and paints each item and the progress badge with that job's icon and colour. It
 * then re-enables items 0 through the unlocked difficulty and shows the popup with its blur.
 * ResetBadgeState also broadcasts StripDifficultyUI when the unlocked level is below 2; this same
 * component receives it and forwards it to UIStripDifficultyPopup. Both listeners are added in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;

public class InitLaunchMinigame : MonoBehaviour {

	public GameObject blur;
	public GameObject miniGamePopup;
	private GameObject uiRoot;
	private int diffLevel;
	private int _goal;
	/// <summary>
	/// Number of children under GridRoot, cached by SetJobType and read by ResetBadgeState and
	/// SetBadges. Those loops assume the children are named item0 through item(childCount-1).
	/// </summary>
	private int childCount;
	private JobType jobType;

	void OnEnable(){
		uiRoot = GameObject.FindGameObjectWithTag("UIRoot");

		Messenger<JobType>.AddListener("SetupMinigame", SetJobType); 
		Messenger<bool>.AddListener("StripDifficultyUI", StripDifficultyPopup); 
	}

	void OnDisable() {
		Messenger<bool>.RemoveListener("StripDifficultyUI", StripDifficultyPopup); 
		Messenger<JobType>.RemoveListener("SetupMinigame", SetJobType); 
	}

	/// <summary>
	/// The loop is inclusive, so an unlocked level of 1 re-enables the collider and badge of item0
	/// and item1 and leaves the rest disabled.
	/// </summary>
	void UpdateGrid(int _difflevel){

		for (int i = 0; i <= _difflevel; i++) {
			miniGamePopup.transform.Find("GridRoot/item" + i).gameObject.collider.enabled = true; 
			miniGamePopup.transform.Find("GridRoot/item" + i + "/Animation").gameObject.GetComponent<DifficultyBadgeHandler>().EnableDifficulty(true);
		}
	}

	/// <summary>
	/// The order matters. diffLevel and childCount must be set before ResetBadgeState, which reads
	/// both. SetBadges then calls UpdateGrid with the same diffLevel.
	/// </summary>
	void SetJobType(JobType type)
	{
		diffLevel = SingletonBehaviour<MinigameLauncher>.Instance.GetDifficultyLevel(type); 
		childCount = miniGamePopup.transform.Find("GridRoot").transform.childCount; 
		ResetBadgeState();

		jobType = type;
		switch(type)
		{
		case JobType.Airport:
			SetBadges("airplaneIcon", "airplaneBG", JobType.Airport);
			break;
		case JobType.Arctic:
			SetBadges("arcticIcon", "arcticBG", JobType.Arctic);
			break;
		case JobType.CoastGuard:
			SetBadges("coastguardIcon", "coastguardBG", JobType.CoastGuard);
			break;
		case JobType.Emergency:
			SetBadges("GVIcon", "GVBG", JobType.Emergency);
			break;
		case JobType.Fire:
			SetBadges("firefightingIcon", "firefightingBG", JobType.Fire);
			break;
		case JobType.Police:
			SetBadges("policeChaseIcon", "policeBG", JobType.Police);
			break;
		case JobType.Racer:
			SetBadges("octanIcon", "octanBG", JobType.Racer);
			break;
		// Raid reuses the police background, and below DiverRescue shares the deep-sea icon with
		// TreasureHunter.
		case JobType.Raid:
			SetBadges("theifRaidIcon", "policeBG", JobType.Raid);
			break;

		case JobType.Train:
			SetBadges("trainIcon", "trainBG", JobType.Train);
			break;
		case JobType.Swamp:
			SetBadges("swampIcon", "swampBG", JobType.Swamp);
			break;
		case JobType.DragRace:
			SetBadges("shiftingIcon", "shiftingBG", JobType.DragRace);
			break;

		case JobType.Demolition:
			SetBadges("demolitionIcon", "demolitionBG", JobType.Demolition);
			break;

		case JobType.TreasureHunter:
			SetBadges("deepSeaIcon", "deepSeaBG", JobType.TreasureHunter);
			break;
			
		case JobType.SPACE:
			SetBadges("spaceIcon", "spaceBG", JobType.SPACE);
			break;	

		case JobType.DiverRescue:
			SetBadges("deepSeaIcon", "deepSeaBG", JobType.DiverRescue);
			break;	

		case JobType.FireHelicopter:
			SetBadges("firefightingIcon", "firefightingBG", JobType.FireHelicopter);
			break;	
		}

		LaunchMiniGamePopup();
	}

	/// <summary>
	/// Each grid item's index becomes its difficulty on LaunchMinigameOnClick, so item2 launches
	/// difficulty 2. The difficulty setter may still force 0 while the tutorial is unfinished. The
	/// background tint comes from ShowMiniGamePopup.GetColorByJobType, the same colour the job
	/// button uses.
	/// </summary>
	void SetBadges(string icon, string badge, JobType type)
	{
		for(int i = 0; i < childCount; i++)
		{
			miniGamePopup.transform.Find("GridRoot/item" + i + "/Animation/icon").GetComponent<UISprite>().spriteName = icon;
			miniGamePopup.transform.Find("GridRoot/item" + i + "/Animation/icon").GetComponent<UISprite>().MakePixelPerfect();
			miniGamePopup.transform.Find("GridRoot/item" + i + "/Animation/iconBG").GetComponent<UISprite>().color = ShowMiniGamePopup.GetColorByJobType(type);
			miniGamePopup.transform.Find("GridRoot/item" + i + "/Animation/iconBG").GetComponent<UISprite>().MakePixelPerfect();
			miniGamePopup.transform.Find("GridRoot/item" + i + "/Animation/btnHolder").GetComponent<UISprite>().MakePixelPerfect();
			miniGamePopup.transform.Find("GridRoot/item" + i).GetComponent<LaunchMinigameOnClick>().type = type; 
			miniGamePopup.transform.Find("GridRoot/item" + i).GetComponent<LaunchMinigameOnClick>().difficulty = i;
		}
			
		miniGamePopup.transform.Find("DifficultyProgressBadge/icon").GetComponent<UISprite>().spriteName = icon;
		miniGamePopup.transform.Find("DifficultyProgressBadge/icon").GetComponent<UISprite>().MakePixelPerfect();
		miniGamePopup.transform.Find("DifficultyProgressBadge/iconHolder").GetComponent<UISprite>().color = ShowMiniGamePopup.GetColorByJobType(type);
		miniGamePopup.transform.Find("DifficultyProgressBadge/iconHolder").GetComponent<UISprite>().MakePixelPerfect();
		miniGamePopup.transform.Find("DifficultyProgressBadge/badgeHolder").GetComponent<UISprite>().MakePixelPerfect();


		UpdateGrid(diffLevel);
	}

	/// <summary>
	/// Disables every item first, so that only the tiers UpdateGrid re-enables afterwards remain
	/// clickable.
	/// </summary>
	void ResetBadgeState()
	{
		for(int i = 0; i < childCount; i++)
		{
			miniGamePopup.transform.Find("GridRoot/item" + i + "/Animation").gameObject.GetComponent<DifficultyBadgeHandler>().EnableDifficulty(false);
			miniGamePopup.transform.Find("GridRoot/item" + i).gameObject.collider.enabled = false; 
		}

		// With fewer than two unlocked tiers, this asks for the difficulty UI to be stripped. The
		// broadcast comes back to StripDifficultyPopup on this component.
		if (diffLevel < 2) {
						Messenger<bool>.Broadcast("StripDifficultyUI", true);
		}
	}
	
	public void LaunchMiniGamePopup() {
		miniGamePopup.SetActive(true);
		blur.SetActive(true);

	}	
	public void OnClosePopup() {
		miniGamePopup.SetActive(false);
		blur.SetActive(false);
	}

	/// <summary>
	/// Holds the job type from the most recent SetupMinigame.
	/// </summary>
	public JobType GetCurrentJobType { get { return jobType; } set { jobType = value; } }

	void StripDifficultyPopup(bool canStripUI)
	{
		 
		miniGamePopup.GetComponent<UIStripDifficultyPopup>().StripDifficultyPopup(canStripUI);
	}
}
