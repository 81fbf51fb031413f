/*
 * Runs a scripted train cargo tutorial as a stage machine. SetStage stores a stage and starts the
 * coroutine for it, and Next moves to the following enum value. Stages advance through messages
 * registered in Awake ("Play" moves to LoadCargo, "CompleteCargo" calls Next) and through the
 * coroutines themselves. The coroutines wait on train flags and on the lot id reported by
 * "LotSelected". While a stage runs, it enables colliders only on the lot the player should tap
 * and points the shared tutorial arrow and highlight at it. Reset then restores layers, colliders
 * and timers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TrainTutorial : MinigameTutorial {
	/// <summary>
	/// Next computes m_stage+1, so the declared order is the tutorial order: LoadCargo+1 is
	/// UnloadCargo and Reset+1 is Complete. FIRST_TRUCK shares LoadCargo's value and adds no step,
	/// and reordering members changes what Next does.
	/// </summary>
	public enum TrainTutorialstage {
		Intro,
		Initialize,
		LoadCargo,
		FIRST_TRUCK = LoadCargo,
		UnloadCargo,
		CrossCargo,
		Reset,
		Complete
	}
	
	// private member
	private TrainTutorialstage m_stage;
	/// <summary>
	/// Holds the lot last reported through "LotSelected". The wait loops compare its id with the
	/// lot they expect. LoadCargo and UnloadCargo set it back to null after a match, so the same
	/// earlier tap cannot also satisfy the following wait.
	/// </summary>
	private CargoLot m_cargoLotToSelect;
	private List<CargoLot> m_trailerCargo;
	private List<CargoLot> m_truckCargo;
	private SwitchCargo m_currentSwitch;
	private UITutorialArrow m_tutorialArrow;
	private UITutorialAvatar m_tutorialAvatar;
	private GameTimer m_timer;
	/// <summary>
	/// These two flags are set by the "TrainStopped" and "NewTrainCreated" handlers and polled by
	/// the coroutines. A coroutine sets a flag back to false after using it, so any later wait
	/// needs a fresh message.
	/// </summary>
	private bool m_trainArrived;
	private bool m_newTrainCreated;
	private bool m_doneTutorial;
	private UITrainTutorial m_tutorialPopups;
	/// <summary>
	/// Holds the children of the crane's parent that Initialize moved from the "Overlay 1" layer to
	/// "Default". Reset moves them back and empties the list.
	/// </summary>
	private List<GameObject> m_overlay_1 = new List<GameObject>();
	/// <summary>
	/// Seconds both sent with "StartCountdown" and waited by Reset, so the shown countdown and the
	/// wait stay the same length.
	/// </summary>
	private float m_countdown = 3f;
	
	// public member
	public TrainTutorialstage Stage {
		get { return m_stage; }
	}	
	/// <summary>
	/// Starts as -1 cast to JobType. BeginTutorial reads the saved completion flag only when
	/// ToIndex of this value is zero or more.
	/// </summary>
	public JobType job = (JobType)(-1);
	
	/// <summary>
	/// Registers the listeners first. If the saved data marks the tutorial as done, it sets
	/// Complete, and every handler guarded by m_stage != Complete then ignores its message.
	/// ProgressTutorial starts nothing for Complete.
	/// </summary>
	void Awake() {		
		Messenger.AddListener("Match", OnHideArrow);
		Messenger.AddListener("CompleteCargo", Next);
		Messenger.AddListener("Play", CompleteInitializeTutorial);
		User.onWillSave += HandleUserWillSave;	
		Messenger<CargoLot>.AddListener("LotSelected", OnSelect);
		Messenger<GameObject>.AddListener("Transport", HighLightTranspoter);
		
		if (SingletonBehaviour<User>.Instance.GetMinigameTutorialCompleted(job)) {
			m_doneTutorial = true;
			SetStage(TrainTutorialstage.Complete);
		}
		
		// Cached here because LoadCargo, UnloadCargo and CrossCargo show and hide these popups
		// without looking them up again.
		m_tutorialPopups = (UITrainTutorial)GameObject.FindObjectOfType(typeof(UITrainTutorial));
	}
	
	/// <summary>
	/// Removes the listeners that Awake added. "TrainStopped" and "NewTrainCreated" are added in
	/// UnloadCargo and are removed at the end of CrossCargo, not here.
	/// </summary>
	void OnDestroy() {		
		Messenger.RemoveListener("Match", OnHideArrow);
		Messenger.RemoveListener("CompleteCargo", Next);
		Messenger.RemoveListener("Play", CompleteInitializeTutorial);
		User.onWillSave -= HandleUserWillSave;
		Messenger<CargoLot>.RemoveListener("LotSelected", OnSelect);
		Messenger<GameObject>.RemoveListener("Transport", HighLightTranspoter);
	}
	
	void HandleUserWillSave (UserData data)
	{
		// Always writes into the Train slot, whatever the job field holds.
		data.minigameTutorial[JobTypeExtensions.ToIndex(JobType.Train)] = m_doneTutorial;
	}
	
	public void OnBeginTutorial() {
		StartCoroutine("BeginTutorial");
	}
	
	/// <summary>
	/// If the tutorial is already done, it marks Complete and destroys the whole UIRoot that
	/// contains the popups. Otherwise it yields one frame, then takes the GameTimer from
	/// TrainCargoGameController, which LoadCargo stops. It then enters Initialize.
	/// </summary>
	IEnumerator BeginTutorial() {
		if (JobTypeExtensions.ToIndex(job) >= 0 && SingletonBehaviour<User>.Instance.GetMinigameTutorialCompleted(job)) {
			SetStage(TrainTutorialstage.Complete);
			UITrainTutorial uiTrainTutorial = FindObjectOfType(typeof(UITrainTutorial)) as UITrainTutorial;
			if (uiTrainTutorial) {
				UIRoot uiRoot = GameObjectExtensions.GetComponentInParents<UIRoot>(uiTrainTutorial.gameObject);
				if (uiRoot) {
					Destroy(uiRoot.gameObject);
				}
			}
			yield break;
		}
		
		yield return 0;
		TrainCargoGameController gameController = FindObjectOfType(typeof(TrainCargoGameController)) as TrainCargoGameController;
		m_timer = gameController.GetComponent<GameTimer>();
		
		SetStage(TrainTutorialstage.Initialize);
	}
	
	void OnSelect(CargoLot lot) {
		if (m_stage != TrainTutorialstage.Complete) {
			m_cargoLotToSelect = lot;
		}
	}

	void OnHideArrow() {
		if (m_stage != TrainTutorialstage.Complete) {
			SingletonBehaviour<TutorialController>.Instance.HideArrow();
		}
	}

	/// <summary>
	/// Ignored once Complete, so the stage never goes past the last enum value. For example, from
	/// CrossCargo it starts Reset.
	/// </summary>
	public override void Next() {
		if (m_stage != TrainTutorialstage.Complete) {
			SetStage(m_stage+1);
		}
	}
	
	void HighLightTranspoter(GameObject obj) {
		if (m_stage != TrainTutorialstage.Complete) {
			SingletonBehaviour<TutorialController>.Instance.HighlightObject(obj);
		}
	}
	
	/// <summary>
	/// Intro and Initialize both run Initialize. Each call starts a new coroutine and does not stop
	/// earlier ones, so a stage coroutine keeps running after it calls Next.
	/// </summary>
	void ProgressTutorial() {
		switch (m_stage) {
			case TrainTutorialstage.Intro:
			case TrainTutorialstage.Initialize:
				StartCoroutine(Initialize());
				break;
			case TrainTutorialstage.LoadCargo:
				StartCoroutine(LoadCargo());
				break;
			case TrainTutorialstage.UnloadCargo:
				StartCoroutine(UnloadCargo());
				break;
			case TrainTutorialstage.CrossCargo:
				StartCoroutine(CrossCargo());
				break;
			case TrainTutorialstage.Reset:
				StartCoroutine(Reset());
				break;
			case TrainTutorialstage.Complete:
			default:
				break;
		}
	}
	
	void SetStage(TrainTutorialstage stage) {	
		m_stage = stage;
		ProgressTutorial();		
	}
	
	/// <summary>
	/// Prepares the scene. It moves overlay objects to Default, then rebuilds trailer lots: yellow
	/// lots get CreateCargo(true), and the others alternate by index with pulse off (index 0
	/// Orange, 1 Wood, 2 Orange).
	/// </summary>
	IEnumerator Initialize() {
		CraneTransport crane = FindObjectOfType(typeof(CraneTransport)) as CraneTransport;
		if (crane != null && crane.transform.parent.gameObject != null) {
			for(int i = 0; i<crane.transform.parent.childCount; i++) {
				if (crane.transform.parent.GetChild(i).gameObject.layer == LayerMask.NameToLayer("Overlay 1")) {
					crane.transform.parent.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Default");
					m_overlay_1.Add(crane.transform.parent.GetChild(i).gameObject);
				}
			}
		}
		
		List<CargoLot> trailerCargo = SingletonBehaviour<CargoController>.Instance.GetAvailableCargo(CargoTransportType.Trailer);	
		for (int i = 0; i<trailerCargo.Count; i++) {
			if (trailerCargo[i].type == CargoType.Yellow) {
				trailerCargo[i].CreateCargo(true);
			} else {
				trailerCargo[i].type = (i%2 == 0) ? CargoType.Orange : CargoType.Wood;
				trailerCargo[i].EnablePulse(false);
			} 
		}
		
		yield return 0;
		
		SwitchCargo[] switchCargo = GameObject.FindObjectsOfType(typeof(SwitchCargo)) as SwitchCargo[]; 
		// Uses the array order switchCargo[0], [2], [1], so at least three SwitchCargo objects
		// must exist. The later stages index the same order.
		SwitchCargo[] orderedList = new SwitchCargo[]{ switchCargo[0],switchCargo[2],switchCargo[1] };	
		
		// With these bounds only orderedList[1], which is switchCargo[2], is started.
		for (int i = 1; i< 2; i++) {
			orderedList[i].BeginTutorial(i);
			// Waits one frame after BeginTutorial before reading the switch's child CargoLot.
			// Yellow cargo is created empty (false), and a red or green one removes the vehicle.
			yield return 0;
			CargoLot cargo = orderedList[i].transform.GetComponentInChildren<CargoLot>();
			if (cargo != null) {
				if (cargo.type == CargoType.Yellow) {
					cargo.CreateCargo(false);	
				} else if (cargo.type == CargoType.Red || cargo.type == CargoType.Green) {
					orderedList[i].DestroyVehicle(false);
				}
			}
		}
		
		yield return 0;
	}
	
	public void CompleteInitializeTutorial() {
		// Runs on the "Play" message. UnloadCargo unregisters it, so a later "Play" cannot send
		// the tutorial back to LoadCargo.
		if (m_stage != TrainTutorialstage.Complete) { SetStage(TrainTutorialstage.LoadCargo); }
	}
	
	/// <summary>
	/// Blocks the overlay, shows the popup and stops the game timer. After the frame ends it reads
	/// the trailer and truck lots. The stage does not advance here: "CompleteCargo" calls Next once
	/// the cargo move finishes.
	/// </summary>
	IEnumerator LoadCargo() {		
		Camera.main.GetComponent<OverlayBlocker>().enabled = true;
		m_tutorialPopups.ShowPopup();
		
		if (m_timer) {
			m_timer.SendMessage("StopTimer", SendMessageOptions.DontRequireReceiver);	
		}	
		
		yield return new WaitForEndOfFrame();
		m_trailerCargo = SingletonBehaviour<CargoController>.Instance.GetAvailableCargo(CargoTransportType.Trailer);
		m_truckCargo = SingletonBehaviour<CargoController>.Instance.GetAvailableCargo(CargoTransportType.Truck);			
		
		GameObject[] objs = new GameObject[2];
		bool found = false;
		
		// objs[0] becomes the first empty yellow trailer lot, and every trailer collider is
		// switched off. The found flag keeps later yellow lots from replacing it.
		for (int i = 0; i<m_trailerCargo.Count; i++) {
			if (m_trailerCargo[i].type == CargoType.Yellow && m_trailerCargo[i].IsEmpty && !found) {
				objs[0] = m_trailerCargo[i].gameObject;	
				found = true;
			}
			m_trailerCargo[i].gameObject.collider.enabled = false;
		}							
		// objs[1] becomes the parent of a loaded yellow truck lot, with a later match replacing an
		// earlier one. Only those lots keep a collider, so they are the only truck lots the player
		// can tap.
		for (int i = 0; i<m_truckCargo.Count; i++) {
			if (m_truckCargo[i].type == CargoType.Yellow && !m_truckCargo[i].IsEmpty) {
				objs[1] = m_truckCargo[i].transform.parent.gameObject;				
				m_truckCargo[i].gameObject.collider.enabled = true;
			} else {
				m_truckCargo[i].gameObject.collider.enabled = false;
			}
		}
		
		// Expects at least one loaded yellow truck lot so that objs[1] is set.
		SingletonBehaviour<TutorialController>.Instance.HighlightObject(objs[1]);	
		SingletonBehaviour<TutorialController>.Instance.SetArrow(objs[1].transform, Vector3.up * 30 + Vector3.right * 7, true);
		
		CargoLot selectCargolot = objs[1].GetComponentInChildren<CargoLot>();		
		while (m_cargoLotToSelect == null || m_cargoLotToSelect.id != selectCargolot.id) {
			yield return 0;
		}
		
		m_cargoLotToSelect = null;
	
		// The trailer target's collider is enabled only after the truck lot is picked, so the
		// order is truck first, then trailer.
		selectCargolot = objs[0].GetComponentInChildren<CargoLot>();
		selectCargolot.gameObject.collider.enabled = true;
		
		SingletonBehaviour<TutorialController>.Instance.HighlightObject(objs[0]);	
		SingletonBehaviour<TutorialController>.Instance.SetArrow(objs[0].transform, Vector3.up * 40, true);
			
		yield return 0;
	}
	
	void OnTrainStopped() {
		m_trainArrived = true;	
	}
	
	void OnNewTrainCreated() {
		m_newTrainCreated = true;	
	}
	
	/// <summary>
	/// Hides the popup, sends "NextStepTutorial" and "NextTrain", starts listening for the train
	/// messages and stops listening for "Play". It waits for a new train, then prepares its lots.
	/// </summary>
	IEnumerator UnloadCargo() {	
		
		m_tutorialPopups.HidePopup();
		
		Messenger.Broadcast("NextStepTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("NextTrain");
		Messenger.AddListener("TrainStopped", OnTrainStopped);
		Messenger.AddListener("NewTrainCreated", OnNewTrainCreated);
		Messenger.RemoveListener("Play", CompleteInitializeTutorial);
		
		while(!m_newTrainCreated) {
			yield return 0;	
		}
		
		yield return new WaitForEndOfFrame();
		
		GameObject[] objs = new GameObject[2];		
		m_trailerCargo = SingletonBehaviour<CargoController>.Instance.GetAvailableCargo(CargoTransportType.Trailer);
		for (int i = 0; i<m_trailerCargo.Count; i++) {
			// The trailer lot whose object name contains "_5" becomes an empty red lot and is the
			// only trailer collider enabled. The other lots are filled (CreateCargo(true)), lose
			// their pulse and become untappable.
			if (m_trailerCargo[i].gameObject.name.Contains("_5")) {
				objs[0] = m_trailerCargo[i].gameObject;
				m_trailerCargo[i].type = CargoType.Red;
				m_trailerCargo[i].CreateCargo(false);
				m_trailerCargo[i].gameObject.collider.enabled = true;
			} else {
				m_trailerCargo[i].EnablePulse(false);
				m_trailerCargo[i].CreateCargo(true);
				m_trailerCargo[i].gameObject.collider.enabled = false;
			}
		}
		m_newTrainCreated = false;
		
		SwitchCargo[] switchCargo = GameObject.FindObjectsOfType(typeof(SwitchCargo)) as SwitchCargo[]; 
		SwitchCargo[] orderedList = new SwitchCargo[]{ switchCargo[0],switchCargo[2],switchCargo[1] };	
		
		// Starts only orderedList[2] (switchCargo[1]). Its lot is created empty if it is red.
		for (int i =2; i< 3; i++) {
			orderedList[i].BeginTutorial(i);
			yield return 0;
			CargoLot cargo = orderedList[i].transform.GetComponentInChildren<CargoLot>();
			if (cargo != null && cargo.type == CargoType.Red) {
				cargo.CreateCargo(false);	
			} 
		}
		
		while(!m_trainArrived) {
			yield return 0;	
		}
		
		// After the train stops, the player taps the "_5" trailer lot first and then the lot under
		// switch orderedList[2].
		m_tutorialPopups.ShowPopup();
		m_trainArrived = false;
		objs[1] = orderedList[2].gameObject;
		List<CargoLot> trailerCargo = SingletonBehaviour<CargoController>.Instance.GetAvailableCargo(CargoTransportType.Trailer);		
		
		SingletonBehaviour<TutorialController>.Instance.HighlightObject(objs[0]);	
		SingletonBehaviour<TutorialController>.Instance.SetArrow(objs[0].transform, Vector3.up * 30, true);
		CargoLot selectCargolot = objs[0].GetComponentInChildren<CargoLot>();		
		
		while (m_cargoLotToSelect == null || m_cargoLotToSelect.id != selectCargolot.id) {
			yield return 0;
		}
		
		m_cargoLotToSelect = null;	
	
		selectCargolot = objs[1].GetComponentInChildren<CargoLot>();
		selectCargolot.gameObject.collider.enabled = true;
		
		SingletonBehaviour<TutorialController>.Instance.HighlightObject(objs[1]);				
		SingletonBehaviour<TutorialController>.Instance.SetArrow(objs[1].transform, Vector3.up * 40, true);
		
		yield return 0;
	}
	
	/// <summary>
	/// Removes the "CompleteCargo" listener, so cargo moves in this stage no longer call Next. This
	/// coroutine advances the stage itself.
	/// </summary>
	IEnumerator CrossCargo() {	
		
		m_tutorialPopups.HidePopup();
		Messenger.Broadcast("NextTrain");
		Messenger.Broadcast("NextStepTutorial", MessengerMode.DONT_REQUIRE_LISTENER);	
		Messenger.RemoveListener("CompleteCargo", Next);
		
		while(!m_newTrainCreated) {
			yield return 0;	
		}
		
		yield return new WaitForEndOfFrame();	
		
		GameObject[] objs = new GameObject[4];		
		m_trailerCargo = SingletonBehaviour<CargoController>.Instance.GetAvailableCargo(CargoTransportType.Trailer);
		for (int i = 0; i<m_trailerCargo.Count; i++) {
			// "_5" becomes a filled green lot and "_2" an empty red lot. Both colliders stay off
			// until their turn in the tap sequence below.
			if (m_trailerCargo[i].gameObject.name.Contains("_5")) {
				objs[0] = m_trailerCargo[i].gameObject;
				m_trailerCargo[i].type = CargoType.Green;
				m_trailerCargo[i].CreateCargo(true);
				m_trailerCargo[i].gameObject.collider.enabled = false;
			} else if (m_trailerCargo[i].gameObject.name.Contains("_2")) {
				objs[1] = m_trailerCargo[i].gameObject;
				m_trailerCargo[i].type = CargoType.Red;
				m_trailerCargo[i].CreateCargo(false);
				m_trailerCargo[i].gameObject.collider.enabled = false;
			} else {
				m_trailerCargo[i].EnablePulse(false);
				m_trailerCargo[i].CreateCargo(true);
				m_trailerCargo[i].gameObject.collider.enabled = false;
			}
		}
		
		m_newTrainCreated = false;
		
		SwitchCargo[] switchCargo = GameObject.FindObjectsOfType(typeof(SwitchCargo)) as SwitchCargo[]; 
		SwitchCargo[] orderedList = new SwitchCargo[]{ switchCargo[0],switchCargo[2],switchCargo[1] };	
		
		// Starts switches 0 and 2 and skips 1. A red switch lot is filled and stored in objs[2],
		// and a green one is emptied into objs[3].
		for (int i =0; i< 3; i++) {
			if (i != 1) {
				orderedList[i].BeginTutorial(i);
				yield return 0;
				CargoLot cargo = orderedList[i].transform.GetComponentInChildren<CargoLot>();
				if (cargo != null) {
					if (cargo.type == CargoType.Red) {
						cargo.CreateCargo(true);	
						objs[2] = cargo.gameObject;
					} else if (cargo.type == CargoType.Green) {
						cargo.CreateCargo(false);	
						objs[3] = cargo.gameObject;
					}
				} 
			}
		}
		
		while(!m_trainArrived) {
			yield return 0;	
		}
		
		m_tutorialPopups.ShowPopup();
		// Expects a green lot on one of the started switches so that objs[3] is set.
		objs[3].gameObject.collider.enabled = true;
		
		m_trainArrived = false;
		// objs[2] is replaced by the switch object itself, so the final tap targets the lot found
		// under orderedList[2].
		objs[2] = orderedList[2].gameObject;
		List<CargoLot> trailerCargo = SingletonBehaviour<CargoController>.Instance.GetAvailableCargo(CargoTransportType.Trailer);
		
		SingletonBehaviour<TutorialController>.Instance.HighlightObject(objs[3]);				
		SingletonBehaviour<TutorialController>.Instance.SetArrow(objs[3].transform, Vector3.up * 30, true);
		CargoLot selectCargolot = objs[3].GetComponentInChildren<CargoLot>();		
		
		while (m_cargoLotToSelect == null || m_cargoLotToSelect.id != selectCargolot.id) {
			yield return 0;
		}
		
		m_cargoLotToSelect = null;	
		selectCargolot = objs[0].GetComponentInChildren<CargoLot>();
		selectCargolot.gameObject.collider.enabled = true;
		
		SingletonBehaviour<TutorialController>.Instance.HighlightObject(objs[0]);	
		SingletonBehaviour<TutorialController>.Instance.SetArrow(objs[0].transform, Vector3.up * 40, true);
		
		while (m_cargoLotToSelect == null || m_cargoLotToSelect.id != selectCargolot.id) {
			yield return 0;
		}
		
		// The sequence is green switch lot, then "_5", a 1.5 s pause, then "_2", then the switch
		// lot.
		yield return new WaitForSeconds(1.5f);

		SingletonBehaviour<TutorialController>.Instance.HighlightObject(objs[1]);	
		SingletonBehaviour<TutorialController>.Instance.SetArrow(objs[1].transform, Vector3.up * 40, true);
		
		selectCargolot = objs[1].GetComponentInChildren<CargoLot>();
		selectCargolot.gameObject.collider.enabled = true;
				
		while (m_cargoLotToSelect == null || m_cargoLotToSelect.id != selectCargolot.id) {
			yield return 0;
		}
			
		SingletonBehaviour<TutorialController>.Instance.HighlightObject(objs[2]);	
		SingletonBehaviour<TutorialController>.Instance.SetArrow(objs[2].transform, Vector3.up * 40, true);
		selectCargolot = objs[2].GetComponentInChildren<CargoLot>();
		selectCargolot.gameObject.collider.enabled = true;
		
		// Next moves to Reset and starts that coroutine while this one keeps running.
		// m_trainArrived was cleared earlier, so Reset waits too. Both polling loops end on the
		// same "TrainStopped" after the "NextTrain" below, because neither clears the flag after
		// its loop.
		Next();
		while (m_cargoLotToSelect == null || m_cargoLotToSelect.id != selectCargolot.id) {
			yield return 0;
		}			
		
		yield return new WaitForSeconds(3f);
		
		Messenger.Broadcast("NextTrain");
		
		m_tutorialPopups.HidePopup();
		
		// Turns off the overlay blocker so normal play input reaches the scene again.
		Camera.main.GetComponent<OverlayBlocker>().enabled = false;
		
		Messenger.Broadcast("NextStepTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
		m_trainArrived = false;
		while(!m_trainArrived) {
			yield return 0;	
		}

		// These listeners were added in UnloadCargo and are removed only once this final train has
		// stopped.
		Messenger.RemoveListener("TrainStopped", OnTrainStopped);
		Messenger.RemoveListener("NewTrainCreated", OnNewTrainCreated);
		
		yield return 0;
	}
	
	/// <summary>
	/// Adds a UIScale that pulses once toward twice the size over 1.7 seconds with an ease-out
	/// curve.
	/// </summary>
	void SetScale(GameObject obj) {	
		if (obj) {
			UIScale scale = obj.AddComponent<UIScale>();
			scale.easeType = Lorrorio.Core.Interpolate.EaseType.EaseOutQuart;
			scale.type = UIScale.Type.Loop;
			scale.pulseNumber = 1;
			scale.pulseDuration = 1.7f;
			scale.To = Vector3.one * 2f;
			scale.destroy = true;
		}
	}
	
	/// <summary>
	/// After the train stops and the countdown ends, it pulses the stopwatch's parent and
	/// re-enables every truck and trailer collider. m_trailerCargo is the list CrossCargo read
	/// last. It then restores the overlay layers, waits a frame, marks Complete and starts every
	/// GameTimer. Reaching Complete here does not set m_doneTutorial; only CompleteTutorial does.
	/// </summary>
	IEnumerator Reset() {
		while(!m_trainArrived) {
			yield return 0;	
		}
		
		Messenger<float>.Broadcast("StartCountdown", m_countdown, MessengerMode.DONT_REQUIRE_LISTENER);		
		yield return new WaitForSeconds(m_countdown);
		
		UIStopwatch uiStopwatch = FindObjectOfType(typeof(UIStopwatch)) as UIStopwatch;
		if (uiStopwatch) {
			SetScale(uiStopwatch.transform.parent.gameObject);
		}	
		
		m_truckCargo = SingletonBehaviour<CargoController>.Instance.GetAvailableCargo(CargoTransportType.Truck);
		for (int i = 0; i<m_truckCargo.Count; i++) {
			if (m_truckCargo[i] != null) {
				m_truckCargo[i].gameObject.collider.enabled = true;
			}
		}
		for (int i = 0; i<m_trailerCargo.Count; i++) {
				m_trailerCargo[i].gameObject.collider.enabled = true;
		}	
		
		if (m_overlay_1.Count > 0) {
			for(int i = 0; i<m_overlay_1.Count; i++) {
				m_overlay_1[i].layer = LayerMask.NameToLayer("Overlay 1");
			}
			m_overlay_1.Clear();
		}
		
		yield return 0;
		SetStage(TrainTutorialstage.Complete);
		
		GameTimer[] timers = FindObjectsOfType(typeof(GameTimer)) as GameTimer[]; 
		for (int i = 0; i<timers.Length; i++) {
			timers[i].SendMessage("StartTimer", SendMessageOptions.DontRequireReceiver);	
		}
	}
	
	public override void CompleteTutorial() {
		// Set before Save because HandleUserWillSave copies this flag into the saved data.
		m_doneTutorial = true;
		SingletonBehaviour<User>.Instance.Save();
	}
	
	public void OnSwitch(SwitchCargo cargo) {
		// Acts only when a current switch is set, the tutorial is not Complete and the same switch
		// is passed in.
		if (m_currentSwitch != null && m_stage != TrainTutorialstage.Complete && m_currentSwitch == cargo) {
			SingletonBehaviour<TutorialController>.Instance.HideArrow();
			Next();
		}
	}
	
	public void OnCompleteCountdown() {
		// Deactivating the object also stops any coroutines still running on it.
		this.gameObject.SetActive(false);
	}
}
