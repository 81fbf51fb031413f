/*
 * Cinematic controller with no cinematic content. Start broadcasts BeginIntro, and each Begin
 * handler starts a coroutine that broadcasts the matching Complete event one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DefaultCinematicControllerMobile : CinematicControllerMobile {
	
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
		base.OnBeginIntro();
		StartCoroutine(WaitAndCompleteIntro());
	}
	
	/// <summary>
	/// The one-frame wait sends CompleteIntro from a later frame rather than from inside the
	/// BeginIntro broadcast.
	/// </summary>
	IEnumerator WaitAndCompleteIntro() {
		yield return 0;
		Messenger.Broadcast("CompleteIntro");
	}
	
	protected override void OnCompleteIntro() {
		base.OnCompleteIntro();
	}
	
	protected override void OnBeginOutro() {
		base.OnBeginOutro();
		StartCoroutine(WaitAndCompleteOutro());
	}
	
	IEnumerator WaitAndCompleteOutro() {
		yield return 0;
		Messenger.Broadcast("CompleteOutro");
	}
	
	protected override void OnCompleteOutro() {
		base.OnCompleteOutro();
	}
}
