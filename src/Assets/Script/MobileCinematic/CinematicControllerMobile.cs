/*
 * Base class for cinematics driven only by Messenger events. Awake caches the main camera, the
 * UIRoot-tagged game UI and a child UIRoot used as the skip UI, hides that skip UI and subscribes
 * the five handlers, which OnDestroy removes again. Begin handlers hide the camera and game UI,
 * show the skip UI and record Intro or Outro in m_state. OnSkipCinematic uses that state to
 * broadcast the matching Complete event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class CinematicControllerMobile : MonoBehaviour {
	public enum State {
		Idle,
		Intro,
		Outro
	};
	
	protected State m_state;
	
	protected GameObject m_mainCamera;	
	protected GameObject m_ui;
	protected GameObject m_uiTutorial;
	protected UIRoot m_skipUI;
	
	protected SwapControls controls;
	protected MinigameController m_gameController;

	/// <summary>
	/// Needs a camera tagged MainCamera at this point, since Camera.main.gameObject is read
	/// unguarded. Subscribing here lets a subclass broadcast BeginIntro from its Start.
	/// </summary>
	protected virtual void Awake() {
		controls = FindObjectOfType(typeof(SwapControls)) as SwapControls;
		m_mainCamera = Camera.main.gameObject;
		m_ui = GameObject.FindGameObjectWithTag("UIRoot");
		m_skipUI = gameObject.GetComponentInChildren<UIRoot>();
		m_gameController = FindObjectOfType(typeof(MinigameController)) as MinigameController;
		
		if (m_skipUI)
			m_skipUI.gameObject.SetActive(false);

		Messenger.AddListener("BeginIntro", OnBeginIntro);
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("BeginOutro", OnBeginOutro);
		Messenger.AddListener("CompleteOutro", OnCompleteOutro);
		Messenger.AddListener("SkipCinematic", OnSkipCinematic);
	}
	
	protected virtual void OnDestroy() {
		Messenger.RemoveListener("BeginIntro", OnBeginIntro);
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("BeginOutro", OnBeginOutro);
		Messenger.RemoveListener("CompleteOutro", OnCompleteOutro);
		Messenger.RemoveListener("SkipCinematic", OnSkipCinematic);
	}
	
	protected virtual void OnBeginIntro() {
		if (m_mainCamera)
			m_mainCamera.gameObject.SetActive(false);
		
		if (m_ui)
			m_ui.SetActive(false);
		
		if (m_skipUI)
			m_skipUI.gameObject.SetActive(true);
		
		m_state = State.Intro;
	}
	
	protected virtual void OnCompleteIntro() {
		if (m_mainCamera)
			m_mainCamera.SetActive(true);
		
		if (m_ui)
			m_ui.SetActive(true);
		
		if (m_skipUI)
			m_skipUI.gameObject.SetActive(false);
		
		m_state = State.Idle;
	}
	
	/// <summary>
	/// Waits two frames before deactivating, and skips the object if it was destroyed in the
	/// meantime.
	/// </summary>
	IEnumerator WaitAndDisable(GameObject obj) {
		yield return 0;
		yield return 0;
		
		if(null != obj) {
			obj.SetActive(false);
		}
	}
	
	protected virtual void OnBeginOutro() {		
		if (m_mainCamera)
			m_mainCamera.SetActive(false);		

		if (m_ui)
			m_ui.SetActive(false);
		
		if (m_skipUI)
			m_skipUI.gameObject.SetActive(true);
		
		m_state = State.Outro;
	}
	
	/// <summary>
	/// Only hides the skip UI; the main camera and game UI stay as OnBeginOutro left them.
	/// </summary>
	protected virtual void OnCompleteOutro() {
		if (m_skipUI)
			m_skipUI.gameObject.SetActive(false);
		
		m_state = State.Idle;
	}
	
	protected virtual void OnSkipCinematic() {
		switch (m_state) {
		case State.Intro:
			Messenger.Broadcast("CompleteIntro");
			break;
		
		case State.Outro:
			Messenger.Broadcast("CompleteOutro");
			break;
		}
	}
	
	/// <summary>
	/// Moves the default clip to its end time and samples it, posing the object on the last frame;
	/// needs animation.clip to be set.
	/// </summary>
	private void SetAnimationToLastFrame(Animation animation) {
		animation[animation.clip.name].time = animation[animation.clip.name].length;
		animation.Sample();	
	}
	
}
