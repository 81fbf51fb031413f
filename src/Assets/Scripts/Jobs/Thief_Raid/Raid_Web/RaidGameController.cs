/*
 * Runs the thief raid minigame. Awake freezes the enemies and the player, shows the loading screen
 * and loads the raid and cinematic scenes additively. "BeginIntro" hides the radar and the loading
 * screen. "CompleteIntro" turns the enemies, player, indicators and joystick back on, starts the
 * timer and fades the camera in. Enemies are counted as they are created and caught; one second
 * after the catch count reaches the total, the level is completed. The score comes from the
 * timer's elapsed milliseconds.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class RaidGameController : MinigameController 
{	
	private int count 					= 0;
	private int total 					= 0;
	
	public float scoringMultiplier 		= 6;
	
	private CameraFader m_fader;

	private GameObject m_uiRadar 		= null;
	
	public override JobType type { get { return JobType.Raid; } }
	
	/// <summary>
	/// Expects a Player-tagged object with CharacterMovement, NavAgentFlee on every Enemy-tagged
	/// object and an Indicators object; a missing one throws.
	/// </summary>
	protected override void Awake()
	{
		Messenger.AddListener("CreateEnemy", OnCreateEnemy);
		Messenger.AddListener("CatchEnemy", OnCatchEnemy);
		
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("SkipCinematic", OnSkipCinematic);
		
		// disable enemy
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in enemies)
		{
			enemy.GetComponent<NavAgentFlee>().enabled = false;
		}		
		
		// disable player
		GameObject player = GameObject.FindWithTag("Player");
		player.GetComponent<CharacterMovement>().enabled = false;
				
		Indicators indicators 	= FindObjectOfType(typeof(Indicators)) as Indicators;
		m_uiRadar 				= indicators.gameObject;
		
		Messenger.AddListener("BeginIntro", OnBeginIntro);
		
		SceneManager.Instance.ShowLoading(true);
		
		Application.LoadLevelAdditive("Thief_Raid_Web");
        
		Application.LoadLevelAdditive("Thief_Raid_Cinematics");
		
		// The fader is added to the main camera here and faded in once the intro completes.
		m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		
		base.Awake();
	}
	
	protected override void OnDestroy()
	{
		Messenger.RemoveListener("CreateEnemy", OnCreateEnemy);
		Messenger.RemoveListener("CatchEnemy", OnCatchEnemy);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("SkipCinematic", OnSkipCinematic);	
		Messenger.RemoveListener("BeginIntro", OnBeginIntro);
		
		base.OnDestroy();
	}
	
	void OnBeginIntro()
	{
		if (m_uiRadar)
		{
			m_uiRadar.SetActive(false);
		}
		
		SceneManager.Instance.ShowLoading(false);
	}
	
	void OnCompleteIntro()
	{
		if (m_uiRadar)
		{
			m_uiRadar.SetActive(true);
		}
		
		// BroadcastMessage sends StartTimer to this object and its children.
		BroadcastMessage("StartTimer");
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in enemies)
		{
			enemy.GetComponent<NavAgentFlee>().enabled = true;
		}
		GameObject player = GameObject.FindWithTag("Player");
		player.GetComponent<CharacterMovement>().enabled = true;
		
		Indicators indicators 	= FindObjectOfType(typeof(Indicators)) as Indicators;
		indicators.SetEnable(true);
		EasyJoystick joystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
		if (joystick)
		{
			joystick.enabled = true;
		}
		
		StartCoroutine(FadeInAfterFrame());
	}
	
	/// <summary>
	/// The wait pushes the fade start to the end of the frame in which "CompleteIntro" was handled.
	/// </summary>
	IEnumerator FadeInAfterFrame()
	{
		yield return new WaitForEndOfFrame();
		
		if (m_fader)
		{
			m_fader.fade = 1.0f;
			m_fader.FadeOverDuration(0.0f, 0.16f, true);
		}
	}
	
	/// <summary>
	/// Removing the fader makes the check in FadeInAfterFrame fail, so no fade-in runs after a
	/// skipped cinematic.
	/// </summary>
	void OnSkipCinematic()
	{
		Destroy(m_fader);
	}
	
	void OnCreateEnemy()
	{
		total++;
	}
	
	/// <summary>
	/// Every catch at or beyond total starts its own delayed "CompleteLevel", so the broadcast can
	/// repeat if catches keep arriving.
	/// </summary>
	void OnCatchEnemy()
	{
		count++;
		
		if (count >= total)
		{
			StartCoroutine(OnCatchLastOne());
		}
	}
	
	IEnumerator OnCatchLastOne()
	{
		yield return new WaitForSeconds(1.0f);	
		Messenger<bool>.Broadcast("CompleteLevel", true);
	}
	
	/// <summary>
	/// Stops all fleeing agents and turns off movement for the catcher and the player so nothing
	/// moves after the game ends.
	/// </summary>
	protected override void Teardown() 
	{
		if (m_uiRadar)
		{
			m_uiRadar.SetActive(false);
		}
		
		NavAgentFlee[] flees = FindObjectsOfType(typeof(NavAgentFlee)) as NavAgentFlee[];
		if (flees != null)
		{
			foreach (NavAgentFlee flee in flees)
			{
				flee.enabled = false;
			}
		}
		
		CatchBehaviour catcher = FindObjectOfType(typeof(CatchBehaviour)) as CatchBehaviour;
		if (null != catcher){
			catcher.SendMessage("OnSetMovementEnabled", false);
		}
		
		CharacterMovement player = FindObjectOfType(typeof(CharacterMovement)) as CharacterMovement;
		if (null != player){
			player.SendMessage("OnSetMovementEnabled", false);
			player.enabled = false;
		}
	}
	
	protected override void CalculateScore(Scoring scoring, GameTimer timer, bool win)
	{
		// The cast applies before the multiply, so a startTime of 60.7 becomes a 60000 ms cap.
		int elapsed = (int)timer.startTime * 1000;
        int elapsedMilliseconds = (int)Mathf.Clamp(timer.elapsedMilliseconds, 0, elapsed);
		// Example: 30000 ms clamped into [0, 60000] times the default multiplier 6 gives 180000.
		scoring.AddScore("ThiefRaid", (int)(elapsedMilliseconds * scoringMultiplier));
	}
	
	/// <summary>
	/// Left empty, so this job awards no studs through this override.
	/// </summary>
	protected override void CalculateStuds(StudCounter counter, GameTimer timer, bool win) 
	{
	}
}
