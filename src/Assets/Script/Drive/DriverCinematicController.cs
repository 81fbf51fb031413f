/*
 * Drive-mode cinematic controller that broadcasts BeginIntro on Start. It sets the SpeedController
 * speed of every Enemy-tagged object to 0 when the intro or outro begins, and back to 1 when the
 * intro completes.
 */
using UnityEngine;

public class DriverCinematicController : CinematicController {

	protected override void Awake() {
		base.Awake();
	}
	
	protected override void OnDestroy() {
		base.OnDestroy();
	}
	
	void Start() {
		Messenger.Broadcast("BeginIntro");
	}
	
	protected override void OnBeginIntro() {
		// ライバルを止める
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Enemy");
		// Enemy objects without a SpeedController are skipped.
		foreach(GameObject obstacle in obstacles) {
			SpeedController speed = obstacle.GetComponent<SpeedController>();
			if (speed)
				speed.speed = 0;
		}

		base.OnBeginIntro();
	}
	
	protected override void OnCompleteIntro() {
		// ライバルを進める
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject obstacle in obstacles) {
			SpeedController speed = obstacle.GetComponent<SpeedController>();
			if (speed)
				speed.speed = 1;
		}

		base.OnCompleteIntro();
		// Sent after the base handler has run; DONT_REQUIRE_LISTENER lets it go out even with no
		// listener registered.
		Messenger.Broadcast("BeginDriveIntro", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	protected override void OnBeginOutro() {
		// ライバルを止める
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject obstacle in obstacles) {
			SpeedController speed = obstacle.GetComponent<SpeedController>();
			if (speed)
				speed.speed = 0;
		}

		base.OnBeginOutro();
	}
	
	protected override void OnCompleteOutro() {
		base.OnCompleteOutro();
	}
}
