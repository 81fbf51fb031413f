/*
 * Loads the minigame tables from an XML TextAsset into per-job lists of difficulty tiers, tracks
 * wins per job, and launches levels. OnSingletonAwake subscribes to User save/load and
 * CompleteMinigame, swaps in the lite data for lite builds, and builds the dictionary. Win counts
 * move between this component and UserData through the save/load handlers. GetDifficultyLevel
 * turns a job's win count into an unlocked tier using cumulative goals. Launch picks a random
 * level from a tier, records it on User, logs analytics and loads the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;
using Lorrorio.Core;

/// <summary>
/// Runtime copy of one tier: candidate level names, the wins needed to pass the tier (Goal) and its
/// Reward.
/// </summary>
public class Difficulty
{
	public List<string> Levels
	{
		get ;
		set;
	}
	
	public int Goal
	{
		get;
		set;
	}
	
	public int Reward
	{
		get;
		set;
	}
}

public class MinigameLauncher : IndestructibleSingletonBehaviour<MinigameLauncher>
{
	public TextAsset asset;
	/// <summary>
	/// Keyed by the XML category name, which Launch and GetDifficultyLevel match against
	/// JobType.ToString().
	/// </summary>
	public Dictionary<string, List<Difficulty>> minigames;

	/// <summary>
	/// One win counter per JobType value, indexed with ToIndex().
	/// </summary>
	private int[] wins = new int[System.Enum.GetValues(typeof(JobType)).Length];

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		User.onWillSave += HandleUserWillSave;
		User.onDidLoad += HandleUserDidLoad;

		Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);

		if(GameController.IsLite()) {
			asset = Resources.Load("GameData/Minigames_lite", typeof(TextAsset)) as TextAsset;
		}

		// Without an asset the dictionary stays unset, and GetMinigameReward then returns 0.
		if(asset!= null)
		{
			InitMiniGameDifficulty();
		}

	}

	protected override void OnDestroy()
	{
		User.onWillSave -= HandleUserWillSave;
		User.onDidLoad -= HandleUserDidLoad;

		Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);
		base.OnDestroy();
	}

	private void InitMiniGameDifficulty()
	{
		MinigamesCategoriesLoader minigamesCategories = MinigameLoader.Load(asset);
		minigames = new Dictionary<string, List<Difficulty>>();
		foreach (MinigameCategoryLoader category in minigamesCategories.Categories)
		{
			List<Difficulty> difficulties = new List<Difficulty>();
			
			foreach(DifficultyLoader difficultiesLoaded in category.Difficulties)
			{
				Difficulty d = new Difficulty();
				d.Levels = difficultiesLoaded.Levels;
				d.Goal = difficultiesLoaded.Goal;
				d.Reward = difficultiesLoaded.Reward;
				
				difficulties.Add(d);
			}
			// Dictionary.Add throws if two categories share the same name.
			minigames.Add(category.Category, difficulties);
		}
	}

	/// <summary>
	/// Scans the category's tiers in order and returns the Reward of the first tier that lists
	/// levelName. Returns 0 when nothing is loaded, the category is missing, or no tier lists the
	/// level.
	/// </summary>
	public int GetMinigameReward(string category, string levelName)
	{
		if (this.minigames != null) {
						if (this.minigames.ContainsKey (category)) {
								List<Difficulty> diff = this.minigames [category];
	
								foreach (Difficulty d in diff) {
										foreach (string al in d.Levels) {
												if (al == levelName) {
														return d.Reward;
												}
										}
								}
						}
				}
		return 0;
	}

	private void HandleUserDidLoad(UserData data)
	{
		if (data.wins != null)
		{
			// Copies only the overlapping length and only positive counts. A saved array from
			// fewer job types leaves the remaining counters unchanged.
			for (int i = 0; i < data.wins.Length && i < wins.Length; ++i)
			{
				if (data.wins[i] > 0)
					wins[i] = data.wins[i];
			}
		}
	}

	private void HandleUserWillSave(UserData data)
	{
		// Writes only when the save data already has a wins array. The array is replaced with one
		// sized to the current JobType count, and zero counts stay 0.
		if (data.wins != null)
		{
			data.wins = new int[System.Enum.GetValues(typeof(JobType)).Length];
			for (int i = 0; i < wins.Length && i < data.wins.Length; ++i)
			{
				if (wins[i] > 0)
					data.wins[i] = wins[i];
			}
		}
	}

	private void OnCompleteMinigame(JobType type, bool win)
	{
		if (win) {
			// Wins count toward difficulty only once the tutorial stage is Completed. The last
			// completed job and level are recorded on any win.
			if(SingletonBehaviour<TutorialController>.Instance.stage == TutorialStage.Completed)
			{
				wins[type.ToIndex()] += 1;
			}

			SingletonBehaviour<User>.Instance.SetLastCompletedJob( SingletonBehaviour<User>.Instance.GetCurrentJob());
			SingletonBehaviour<User>.Instance.SetLastCompletedLevel( SingletonBehaviour<User>.Instance.GetCurrentLevel());
		}

		SingletonBehaviour<User>.Instance.Save();

		Scoring scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
		GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
		StudCounter studs = FindObjectOfType(typeof(StudCounter)) as StudCounter;

		// One dictionary is reused: label and value are overwritten before each LogEvent. The Time
		// event is sent only when a GameTimer exists.
		Dictionary<string, string> events = new Dictionary<string, string>();
		events["category"] = type.ToString();
		events["action"] = "Completed";
		events["label"] = "Score";
		events["value"] = scoring.score.ToString();
		SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(events);
		
		events["label"] = "Studs";
		events["value"] = studs.studs.ToString();
		SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(events);
		
		if(timer) 
		{
			int value = (int)timer.elapsed;
			events["label"] = "Time";
			events["value"] = value.ToString();
			SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(events);
		}

		SingletonBehaviour<LegoAPI>.Instance.SendScore(type, scoring.score);
	}

	/// <summary>
	/// The default -1 means "use the unlocked tier" from GetDifficultyLevel. Returns false only
	/// when the job has no category, and returns true even if the chosen level name is empty.
	/// </summary>
	public bool Launch(JobType type,int difficulty = -1)
	{
		if (difficulty > -1) {
						//do nothing
				} else {
						difficulty = GetDifficultyLevel (type);
				}

		string typeNamme = type.ToString();

		if(!minigames.ContainsKey(typeNamme))
			return false;

		List<Difficulty> diff = minigames[typeNamme]; 
		// Out-of-range requests are clamped to a real tier. With 3 tiers, a request for 5 becomes
		// 2.
		difficulty = Mathf.Clamp(difficulty, 0, diff.Count - 1);
		List<string> levels = diff[difficulty].Levels;
		// The integer overload of Random.Range excludes its upper bound, so any index of the list
		// can be picked.
		string levelName = levels[UnityEngine.Random.Range(0, levels.Count)];
		if (!string.IsNullOrEmpty(levelName))
		{
			SingletonBehaviour<User>.Instance.SetCurrentLevel(levelName);
			SingletonBehaviour<User>.Instance.SetCurrentDifficulty(difficulty);
			// Clearing the last completed level marks the new run as not yet finished.
			SingletonBehaviour<User>.Instance.SetLastCompletedLevel(string.Empty);
			SingletonBehaviour<User>.Instance.Save();		

			Dictionary<string, string> events = new Dictionary<string, string>();
			events["category"] = type.ToString();
			events["action"] = "Launched";
			events["label"] = levelName;
			SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(events);
			
			events["action"] = "Launched_difficulty";
			events["value"] = difficulty.ToString();
			SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(events);
			
			SingletonBehaviour<SceneManager>.Instance.LoadLevel(levelName, AssetBundleController.GetBundleName(type));
		}
		return true;
	}

	/// <summary>
	/// Adds the tier goals one by one and returns the first tier whose running total exceeds the
	/// wins. For goals 3, 5, 10 with 4 wins: the total 3 is not above 4, the total 8 is, so the
	/// result is 1. With 20 wins the last tier (2) is returned. A job with no category gives 0.
	/// </summary>
	public int GetDifficultyLevel(JobType type)
	{
		string typeName = type.ToString();

		if(!minigames.ContainsKey(typeName))
			return 0;
		
		List<Difficulty> diff = minigames[typeName]; 
		int w = wins[type.ToIndex()];
		int g = 0;
		
		for (int difficulty = 0; difficulty < diff.Count; difficulty++)
		{
			Difficulty d = diff[difficulty];
			g += d.Goal;
			if(w < g || difficulty == (diff.Count - 1))
				return difficulty;
		}

		return 0;
	}

	/// <summary>
	/// Reads the goal of the given tier directly by job name and index. It returns -1 only when
	/// that tier entry is null.
	/// </summary>
	public int GetGoalForDifficulty(JobType type, int _difficulty)
	{
		string typeName = type.ToString();
		
		List<Difficulty> diff = minigames[typeName]; 
		
		Difficulty d = diff[_difficulty];

		if(d != null)
		{
			return d.Goal;
		}

		return -1;

	}


}

[XmlRoot("Categories")]
public class MinigamesCategoriesLoader
{
	[XmlElement("Category", typeof (MinigameCategoryLoader))]
	public List<MinigameCategoryLoader> Categories = new List<MinigameCategoryLoader>();
}

public class MinigameCategoryLoader
{
	[XmlAttribute("name")]
	public string Category
	{
		get;
		set;
	}
	
	[XmlArray("Difficulties")]
	[XmlArrayItem("Difficulty")]
	public List<DifficultyLoader> Difficulties = new List<DifficultyLoader>();
}

public class DifficultyLoader
{
	[XmlAttribute("name")]
	public string Difficulty
	{
		get;
		set;
	}
	
	[XmlArray("Levels")]
	[XmlArrayItem("Name")]
	public List<string> Levels = new List<string>();
	
	public int Goal
	{
		get;
		set;
	}
	
	public int Reward
	{
		get;
		set;
	}
}

public static class MinigameLoader
{
	/// <summary>
	/// Deserializes the asset's bytes with an explicit Categories root. Returns null when no asset
	/// is given.
	/// </summary>
	public static MinigamesCategoriesLoader Load(TextAsset asset)
	{
		
		if(null != asset)
		{
			//load the XML from asset
			
			using(StreamReader streamReader = new StreamReader(new MemoryStream(asset.bytes)))
			{
				XmlRootAttribute xRoot = new XmlRootAttribute();
				xRoot.ElementName = "Categories";
				xRoot.IsNullable = true;
				var serializer = new XmlSerializer(typeof (MinigamesCategoriesLoader), xRoot);
				var info = (MinigamesCategoriesLoader)serializer.Deserialize(streamReader);
				return info;
			}
		}
		
		return null;
	}
}
