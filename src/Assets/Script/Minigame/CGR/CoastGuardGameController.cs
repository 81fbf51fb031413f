/*
 * Runs the coast-guard minigame. Awake loads its additive scenes, finds the fuel gauge, rescue
 * counter, drop zone and patrols, and holds the UI, movement and buoyancy off until the
 * CompleteIntro message arrives. OnCompleteIntro starts the timer, fuel use and patrols. Meanwhile
 * the Progress coroutine checks every frame for an empty tank (a loss) or all required rescues (a
 * win) and ends the level through OnFinish. Teardown calms the wind, removes helicopter control
 * and disables the drop zone and gauge.
 */
using UnityEngine;

public class CoastGuardGameController : MinigameController
{
	public int baseTimeLevelInMilliseconds = 2000;
	
	public float studMultiplier = 5.0f;
	
	public float scoringMultiplier = 13.0f;
		
	FuelGauge m_fuelgauge;
	
	RescueCounter m_rescueCounter;
	
	DropZone m_dropZone;
	
	GameObject m_uiBase;

	int m_qualityLevel;
	
	int m_maximumLODLevel;
	
	Patrol[] m_patrols;
	
	public override JobType type
	{
		get
		{
			return JobType.CoastGuard;
		}
	}
	
	protected override void Awake()
	{
		// Additive loading keeps the current scene and adds the web and cinematics content to it.
		Application.LoadLevelAdditive("CGR_Web");

		Application.LoadLevelAdditive("CGR_Cinematics");
		
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		
		m_fuelgauge = FindObjectOfType(typeof(FuelGauge)) as FuelGauge;
		
		m_rescueCounter = FindObjectOfType(typeof(RescueCounter)) as RescueCounter;
		
		m_dropZone = FindObjectOfType(typeof(DropZone)) as DropZone;

		// This requires the fuel gauge to have a "ui/Base" child; Find returns null otherwise and
		// reading gameObject from it throws.
		m_uiBase = m_fuelgauge.transform.Find("ui/Base").gameObject;
		
		m_uiBase.SetActive(false);

		Movement movement = FindObjectOfType(typeof(Movement)) as Movement;

		movement.enabled = false;

		Boyancy boyancy = movement.transform.parent.GetComponentInChildren<Boyancy>();

		boyancy.enabled = false;

		// Patrols are collected now but only enabled once the intro completes.
		m_patrols = FindObjectsOfType(typeof(Patrol)) as Patrol[];

		base.Awake();
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		
		base.OnDestroy();
	}
	
	void Start()
	{
		// Any coroutine already running on this component is cleared before Progress starts.
		StopAllCoroutines();
		
		StartCoroutine(Progress());
	}
	
	void OnCompleteIntro()
	{
		this.BroadcastMessage("StartTimer");

		m_uiBase.SetActive(true);

		Movement movement = FindObjectOfType(typeof(Movement)) as Movement;
		
		movement.enabled = true;
				
		Boyancy boyancy = movement.transform.parent.GetComponentInChildren<Boyancy>();
		
		boyancy.enabled = true;

		m_fuelgauge.RunFuelConsumption(true);
		
		for(int i = 0; i < m_patrols.Length; i++)
		{
			// SendMessage calls each patrol's OnEnable method directly, as if the patrol had just
			// been enabled.
			m_patrols[i].SendMessage("OnEnable");
		}
		
		// The patrol list is needed only once and is released here.
		m_patrols = null;
	}
	
	System.Collections.IEnumerator Progress()
	{		
		while(true)
		{
			// Fuel at exactly zero means a loss; rescued equal to required means a win.
			if(m_fuelgauge.Fuel == 0)
			{
				OnFinish(false);
			}
			
			if(m_rescueCounter.rescued == m_rescueCounter.required)
			{
				OnFinish(true);
			}
			
			yield return 0;
		}
	}
	
	void OnFinish(bool win)
	{
		Messenger<bool>.Broadcast("CompleteLevel", win);
		
		m_uiBase.SetActive(false);
		
		StopAllCoroutines();
	}
		
	void MobileSettings()
	{
	}
	
	protected override void Teardown()
	{
		Ocean ocean = FindObjectOfType(typeof(Ocean)) as Ocean;
		
		Wind wind = ocean.GetComponent<Wind>();
		
		wind.waveSacale = 0.05f;
		
		HelicopterControls helicopterControls = FindObjectOfType(typeof(HelicopterControls)) as HelicopterControls;
		
		helicopterControls.SendMessage("OnWillLoseControl");

		m_dropZone.gameObject.SetActive(false);
		
		m_fuelgauge.enabled = false;
	}
	
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		// Example: with a base of 2000 and 500 elapsed, 1500 remains, clamped to 0..2000. Three
		// rescues give 3 * 1500 * 13 = 58500.
		int baseSecond = baseTimeLevelInMilliseconds - timer.elapsedMilliseconds;
		
		int scoreSecond = Mathf.Clamp(baseSecond, 0, baseTimeLevelInMilliseconds);
		
		scoring.AddScore("CoastGuard", (int) (m_rescueCounter.required * scoreSecond * scoringMultiplier));
	}
	
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win)
	{
		if(win)
		{
			// Studs use whole seconds: 2000 gives a base of 2. With 0.5 elapsed, 1.5 truncates to
			// 1, so 3 rescues at multiplier 5 give 15 studs. A loss gives none.
			int baseSecond = baseTimeLevelInMilliseconds / 1000;
			
			int scoreSecond = (int) Mathf.Clamp(baseSecond - timer.elapsed, 0.0f, baseSecond);
			
			counter.AddStuds((int) (scoreSecond * m_rescueCounter.required * studMultiplier));
		}
	}
}
