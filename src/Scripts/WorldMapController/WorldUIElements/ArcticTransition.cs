/*
 * Plays the boat sequence for travel between the City and Arctic levels. Awake hides the boat and
 * both transition objects, then shows the boat again unless this level was reached from the other
 * of the two. In that case Start runs TransitionIn, which takes input away, rides the camera on
 * the arriving boat, eases it to a stop and hands control back. TransitionOut fades, boards the
 * camera on the departing boat, speeds it up and loads the level named in level. m_inProgress
 * blocks a second transition while one runs, and m_fader is added to the main camera on first need
 * and then reused.
 */
using UnityEngine;
using System.Collections;

public class ArcticTransition : MonoBehaviour 
{
	public Transform cameraTransform;
	public GameObject transitionIn;
	public GameObject transitionOut;
	public GameObject boat;
	
	/// <summary>
	/// Holds progress from 0 to 1 for the current camera glide or speed ramp.
	/// </summary>
	float m_time = 0f;
	bool m_inProgress = false;
	public string level = string.Empty;
	
	CameraFader m_fader = null;
	
	public float stopDistance = 5;
	
	public enum Transition
	{
		In,
		Out
	}
	
	void Awake()
	{
		if(transitionIn)
			boat.SetActive(false);
		
		if(transitionIn)
			transitionIn.SetActive(false);
		
		if(transitionOut)
			transitionOut.SetActive(false);
		
		if(!(SingletonBehaviour<SceneManager>.Instance.previousLevel == "Arctic" && Application.loadedLevelName == "City")
			&& !(SingletonBehaviour<SceneManager>.Instance.previousLevel == "City" && Application.loadedLevelName == "Arctic"))
		{
			//enable boat
			
			if(transitionIn){
				boat.SetActive(true);
			}
		}
	}
	
	void Start()
	{
		if(SingletonBehaviour<SceneManager>.Instance.previousLevel == "Arctic" && Application.loadedLevelName == "City"
			|| SingletonBehaviour<SceneManager>.Instance.previousLevel == "City" && Application.loadedLevelName == "Arctic")
		{
			Transitions(Transition.In);
		}
	}
	
	void Transitions(Transition state)
	{
		// While a transition is running this is ignored; the coroutines are started by name, so
		// they can also be stopped by name.
		if(!m_inProgress)
		{
			if(state == Transition.In)
				StartCoroutine("TransitionIn");
			else 
				StartCoroutine("TransitionOut");
		}
	}
	
	IEnumerator TransitionIn()
	{
		m_inProgress = true;
		
		GameObject uiroot = GameObject.FindWithTag("UIRoot");
		
		if(uiroot)
			uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);

		TopDownBoundingArea bounds = GameObject.FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		
		if(bounds){
			bounds.enabled = false;
		}
		
		//Disable Input
		Camera.main.BroadcastMessage("SetInputEnabled", false);
			
		//Disable Camera
		Camera.main.BroadcastMessage("SetCameraEnabled", false);
		
		Camera.main.SendMessage("SetZoom", 0f);
		
		if(m_fader == null)
		{
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		}
		
		if(m_fader){
			m_fader.fade = 1;
			m_fader.FadeOverDuration(0.0f, 1f, true);
		}
		
		boat.SetActive(false);
		transitionOut.SetActive(false);
		transitionIn.SetActive(true);
		//move camera
		
		cameraTransform = transitionIn.transform.FindChild("Animation/Boat/BoatRunner/SideCamera").transform;
		// Parenting the main camera to the boat's side camera makes the view follow the boat along
		// its track.
		Camera.main.transform.parent = cameraTransform;
		
		Camera.main.transform.position = cameraTransform.position;
		Camera.main.transform.forward = cameraTransform.forward;

		yield return new WaitForSeconds(1f);
		
		//slow to a stop
		Runner runner = transitionIn.GetComponentInChildren<Runner>();
		
		Movement movement = transitionIn.GetComponentInChildren<Movement>();

		while(runner.trackDistance - runner.track.GetDistance(runner.index, runner.current) > stopDistance){
			yield return 0;
		}
		
		// Capturing the speed once makes each frame lerp from the original value rather than
		// compounding. With stopDistance 5, 5 units left gives the original speed, 2.5 left gives
		// halfway to 1, and 0 left gives 1.
		float maxSpeed = movement.maxSpeed;

		while(!runner.endOfTrack){
			float currentDistance = (runner.track.length - runner.trackDistance);
			float distance = Mathf.Clamp01(currentDistance / stopDistance);

			movement.maxSpeed = Mathf.Lerp(maxSpeed, 1f, 1f - distance);
			yield return 0;
		}
		
		//un-parent camera
		Camera.main.transform.parent = null;
		
		cameraTransform = transitionIn.transform.FindChild("CameraPosition");
		
		yield return new WaitForSeconds(1.5f);
	
		m_time = 0f;
		
		// Each frame lerps from the camera's current pose toward CameraPosition by m_time, so the
		// move eases in and lands exactly on target once m_time reaches 1; with a 0.02 fixed step
		// that takes 50 frames.
		while(m_time < 1f)
		{
			m_time += Time.fixedDeltaTime;
			m_time = Mathf.Clamp01(m_time);
		
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraTransform.position, m_time);
			Camera.main.transform.forward = Vector3.Lerp(Camera.main.transform.forward, cameraTransform.forward, m_time);
			
			yield return 0;
		}
		
		yield return 0f;
		
		// Restores everything disabled at the start of the coroutine, then returns the boat to its
		// idle state and hides both transition objects.
		if(uiroot)
			uiroot.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);

		if(bounds){
			bounds.enabled = true;
		}
		Camera.main.SendMessage("SetZoom", 0f);
		
		//Enable Input
		Camera.main.BroadcastMessage("SetInputEnabled", true);
		
		//Enable Camera
		Camera.main.BroadcastMessage("SetCameraEnabled", true);

		boat.SetActive(true);
		transitionOut.SetActive(false);
		transitionIn.SetActive(false);
		
		m_inProgress = false;
	}
	
	IEnumerator TransitionOut()
	{
		m_inProgress = true;
		
		//fade in
		
		if(m_fader == null)
		{
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		}
		
		if(m_fader){
			m_fader.fade = 0f;
			m_fader.FadeOverDuration(1f, 0.5f, false);
		}

		yield return new WaitForSeconds(0.5f);
		
		//move it 
		boat.SetActive(false);
		transitionIn.SetActive(false);
		transitionOut.SetActive(true);

		Movement movement = transitionOut.GetComponentInChildren<Movement>();
		
		// The departing boat is held at speed zero while the camera is placed on it.
		if(movement){
			movement.maxSpeed = 0f;
		}
		cameraTransform = transitionOut.transform.FindChild("Boat/BoatRunner/SideCamera");
		
		Camera.main.transform.position = cameraTransform.position;
		Camera.main.transform.forward = cameraTransform.forward;
		
		//fade out
		
		if(m_fader == null)
		{
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		}
		
		if(m_fader){
			m_fader.fade = 1f;
			m_fader.FadeOverDuration(0f, 0.5f, true);
		}
		
		//Disable Input

		GameObject uiroot = GameObject.FindWithTag("UIRoot");
		
		if(uiroot)
			uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);

		TopDownBoundingArea bounds = GameObject.FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		
		if(bounds){
			bounds.enabled = false;
		}
		
		//Disable Input
		Camera.main.BroadcastMessage("SetInputEnabled", false);
			
		//Disable Camera
		Camera.main.BroadcastMessage("SetCameraEnabled", false);
		
		yield return new WaitForSeconds(3f);
		
		// Besides the broadcasts above, the zoom and rotate components are switched off directly
		// before the camera is parented to the boat.
		Camera.main.GetComponent<CameraZoom>().enabled = false;
		Camera.main.GetComponent<TopDownRotateCamera>().enabled = false;

		Camera.main.transform.parent = cameraTransform;
		
		m_time = 0f;
		
		//start speeding up
		while(m_time < 1.0f)
		{
			// Each frame lerps from the current speed, so the rise is front-loaded and reaches
			// exactly 5 once m_time hits 1.
			m_time += Time.fixedDeltaTime;
			
			if(movement)
				movement.maxSpeed = Mathf.Lerp(movement.maxSpeed, 5f, m_time);
			
			yield return 0;
		}
		
		yield return new WaitForSeconds(3f);
	
		if(m_fader == null)
		{
			m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		}
		
		if(m_fader){
			m_fader.fade = 0f;
			m_fader.FadeOverDuration(1f, 0.5f, false);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		SceneManager.Instance.LoadLevel(level, string.Empty, false, false);
		
		yield return 0;
		
		// This is cleared only one frame after the level load is requested.
		m_inProgress = false;
	}
}
