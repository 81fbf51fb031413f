/*
 * Runs camera sequences between an in and an out transition object, and survives scene loads
 * through DontDestroyOnLoad. OnTransitions starts TransitionIn or TransitionOut by name. Each
 * sequence fades with a CameraFader added to the main camera on first use, activates its
 * transition object, and turns off UI controls, the TopDownBoundingArea and camera input. It then
 * waits for the Runner under that object to reach endOfTrack. While m_update is set, FixedUpdate
 * eases the main camera toward cameraTransform. The in sequence then restores controls and input;
 * the out sequence fades again and activates the transition object.
 */
using UnityEngine;
using System.Collections;

public class SceneTransition : CinematicController {
	public enum Transition {
		In,
		Out,
	}
	
	/// <summary>
	/// Target that the main camera eases toward in FixedUpdate; the coroutines replace it with the
	/// active transition's CameraPosition child.
	/// </summary>
	public Transform cameraTransform;
	
	public GameObject transitionIn;
	public GameObject transitionOut;
	public GameObject transition;
	
	CameraFader m_fader;
	
	bool m_update;
	
	private void Awake() {
		DontDestroyOnLoad(gameObject);
		
		if (transitionIn)
			transitionIn.SetActive(false);
		
		if (transitionOut)
			transitionOut.SetActive(false);
	}
	
	void OnTransitions(Transition state) {
		if (state == Transition.In)
			StartCoroutine("TransitionIn");
		else
			StartCoroutine("TransitionOut");
	}
	
	IEnumerator TransitionIn() {
		
		if (m_fader == null)
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		
		if (m_fader) {
			m_fader.fade = 1.0f;
			m_fader.FadeOverDuration(0.0f, 1.0f, true);
		}
		
		// Requires a child named CameraInit under transitionIn; the camera is placed there before
		// the wait and again after the objects are activated.
		Camera.main.transform.position = transitionIn.transform.FindChild("CameraInit").transform.position;
		Camera.main.transform.forward = transitionIn.transform.FindChild("CameraInit").transform.forward;
		
		yield return new WaitForSeconds(1.0f);
		
		transitionOut.SetActive(false);
		transitionIn.SetActive(true);
		
		Camera.main.transform.position = transitionIn.transform.FindChild("CameraInit").transform.position;
		Camera.main.transform.forward = transitionIn.transform.FindChild("CameraInit").transform.forward;

		cameraTransform = transitionIn.transform.FindChild("CameraPosition").transform;
		
		GameObject uiroot = GameObject.FindWithTag("UIRoot");
		if (uiroot)
			uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);

		TopDownBoundingArea bounds = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if (bounds)
			bounds.enabled = false;
		
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		
		Runner runner = transitionIn.GetComponentInChildren<Runner>();
		// Needs a Runner under transitionIn, and polls it once per frame until it reports
		// endOfTrack.
		while(!runner.endOfTrack)
			yield return 0;
		
		// Easing runs for the 2 s after the track ends; then controls come back and easing stops.
		m_update = true;
		yield return new WaitForSeconds(2.0f);
		
		if (uiroot)
			uiroot.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);
		
		if (bounds)
			bounds.enabled = true;
		
		Camera.main.BroadcastMessage("SetInputEnabled", true);
		
		m_update = false;
	}
	
	IEnumerator TransitionOut() {
		
		if (m_fader == null)
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		
		if (m_fader) {
			m_fader.fade = 0.0f;
			m_fader.FadeOverDuration(1.0f, 1.0f, true);
		}
		
		yield return new WaitForSeconds(1.0f);
		
		transitionIn.SetActive(false);
		transitionOut.SetActive(true);
		
		cameraTransform = transitionOut.transform.FindChild("CameraPosition").transform;
		
		GameObject uiroot = GameObject.FindWithTag("UIRoot");
		if (uiroot)
			uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
		
		TopDownBoundingArea bounds = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if (bounds)
			bounds.enabled = false;
		
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		
		if (m_fader) {
			m_fader.fade = 1.0f;
			m_fader.FadeOverDuration(0.0f, 1.0f, true);
		}
		
		yield return new WaitForSeconds(1.0f);
		
		m_update = true;
		
		Runner runner = transitionOut.GetComponentInChildren<Runner>();
		while(!runner.endOfTrack)
			yield return 0;

		if (m_fader) {
			m_fader.fade = 0.0f;
			m_fader.FadeOverDuration(1.0f, 1.0f, true);
		}
		
		yield return new WaitForSeconds(1.0f);

		OnTransition();
	}
	
	void FixedUpdate() {
		if (m_update) {
			// A Lerp by fixedDeltaTime closes that fraction of the gap each step, e.g. 2% at 0.02
			// s, so the camera approaches the target without landing exactly on it.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraTransform.position, Time.fixedDeltaTime);
			Camera.main.transform.forward = Vector3.Lerp(Camera.main.transform.forward, cameraTransform.forward, Time.fixedDeltaTime);
		}
	}
	
	void OnTransition() {
		if (transition)
			transition.SetActive(true);			
	}

}
