/*
 * Starts the racer cinematic by broadcasting "BeginIntro" on Start; every other hook simply defers
 * to the base controller.
 */
using UnityEngine;

public class RacerCinematicControllerMobile : CinematicControllerMobile {
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void OnDestroy() {
		base.OnDestroy();
	}
	
	void Start() {
		// Unity runs Start after Awake, so any listener registered during Awake already receives
		// this broadcast.
		Messenger.Broadcast("BeginIntro");
	}
	
	protected override void OnBeginIntro() {
		base.OnBeginIntro();
	}
	
	protected override void OnCompleteIntro() {
		base.OnCompleteIntro();
	}
	
	protected override void OnBeginOutro() {
		base.OnBeginOutro();
	}
	
	protected override void OnCompleteOutro() {
		base.OnCompleteOutro();
	}
}
