/*
 * Lets the player click a ready MovieBillboard to fly the camera in front of it, then click again
 * to return. Update raycasts each click into OnSelected, which switches between FocusBillboard and
 * UnfocusBillboard. LateUpdate eases position and rotation toward the target, or back to the saved
 * pose. Focusing pauses the city audio, plays the billboard's movie and sound, and disables
 * camera, input and UI controls. Unfocusing resumes the audio and, after one second of easing,
 * snaps back and re-enables them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovieBillboardCamera : MonoBehaviour
{
	public GameObject cityAudio;
	public float smooth = 5.0f;
	private bool focused 			 = false;
	private bool unfocusing 		 = false;
	private float focusDistance 	 = 0.0f;
	private Vector3 targetPosition;
	private Vector3 targetLookAt;
	private Vector3 originalPosition;
	private Quaternion originalRotation;
	
	private MovieBillboard m_billbaord = null;
	private Skybox m_skybox = null;
	
	void Awake()
	{
		m_skybox = gameObject.GetComponent<Skybox>();
		if(null != m_skybox)
		{
			m_skybox.enabled = false;
		}
	}
	
	private void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(inputRay, out hit))
			{
				// Objects without a MovieBillboard pass null, which OnSelected ignores.
				OnSelected(hit.collider.gameObject.GetComponent<MovieBillboard>());
			}
		}
	}
	
	public void OnSelected(MovieBillboard billboard)
	{
		if(null != billboard && billboard.IsReady())
		{
			// While focused, a click on any ready billboard unfocuses, not only a click on the one
			// being shown.
			if(!focused)
			{
				FocusBillboard(billboard);
				
				Dictionary<string, string> paraCategory = new Dictionary<string, string>();
				paraCategory["category"] = "Billboard";
				paraCategory["action"] = "Watch";
				paraCategory["label"] = billboard.type.ToString();
				SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(paraCategory);				
			}
			else
			{
				UnfocusBillboard();
			}
		}
	}
	
	void LateUpdate()
	{
		if(focused)
		{
			// Turning speed grows as the camera closes in. The factor is 1 minus the remaining
			// distance over the starting distance: 0 at the start and 0.5 halfway, which with
			// smooth 5 gives a rate of 5 times deltaTime.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetLookAt - transform.position), Time.deltaTime * smooth * 2 * (1.0f - Mathf.Clamp01(Vector3.Distance(transform.position, targetPosition) / focusDistance)));
			// Lerping by deltaTime*smooth each frame covers a fixed fraction of the remaining
			// distance, so the approach slows near the target.
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * smooth);
		}
		else if(unfocusing)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, originalRotation, Time.deltaTime * smooth * 2);
			transform.position = Vector3.Lerp(transform.position, originalPosition, Time.deltaTime * smooth);
		}
	}
	
	void FocusBillboard(MovieBillboard billboard)
	{
		m_billbaord = billboard;
		focused = true;
		targetPosition = billboard.cameraPosition.position;
		targetLookAt = billboard.transform.position;
		focusDistance = Vector3.Distance(transform.position, targetPosition);
		
		// Refocusing during the return cancels the pending unlock and keeps the pose saved at the
		// first focus, so the later return still goes back there.
		if(unfocusing)
		{
			StopCoroutine("UnlockCameraAfterSeconds");
		}
		else
		{
			originalPosition = transform.position;
			originalRotation = transform.rotation;
		}
		m_billbaord.PlayMovie();
		m_billbaord.audio.Play();
		
		SingletonBehaviour<AudioManager>.Instance.Pause(cityAudio,"Music");
		SingletonBehaviour<AudioManager>.Instance.Pause(cityAudio,"BGClose");
		SingletonBehaviour<AudioManager>.Instance.Pause(cityAudio,"BGFar");

		LockCamera();
	}
	
	void UnfocusBillboard()
	{
		
		m_billbaord.audio.Stop();
		SingletonBehaviour<AudioManager>.Instance.Resume(cityAudio,"Music");
		SingletonBehaviour<AudioManager>.Instance.Resume(cityAudio,"BGClose");
		SingletonBehaviour<AudioManager>.Instance.Resume(cityAudio,"BGFar");
		
		focused = false;
		StartCoroutine("UnlockCameraAfterSeconds", 1.0f);
	}
	
	IEnumerator UnlockCameraAfterSeconds(float seconds)
	{
		unfocusing = true;
		yield return new WaitForSeconds(seconds);
		unfocusing = false;
		// After the blend the camera is placed exactly on the saved pose, since the Lerp alone
		// would not reach it.
		transform.position = originalPosition;
		transform.rotation = originalRotation;
		UnlockCamera();
	}
	
	void LockCamera()
	{
		if(null != m_skybox)
		{
			m_skybox.enabled = true;
		}
		Camera.main.GetComponent<TopDownRotateCamera>().enabled = false;
		// These broadcasts use the default option, which requires a receiver somewhere in the main
		// camera's hierarchy.
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		Camera.main.BroadcastMessage("SetLotInputEnabled", false);
		Camera.main.BroadcastMessage("SetCameraEnabled", false);
		Camera.main.BroadcastMessage("SetFaderEnable", false);

		GameObject root = GameObject.FindWithTag("UIRoot");
		if(root)
		{
			root.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
		}

		TopDownBoundingArea area = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if(area)
		{
			area.enabled = false;
		}
	}
	
	void UnlockCamera()
	{
		if(null != m_skybox)
		{
			m_skybox.enabled = false;
		}
		Camera.main.GetComponent<TopDownRotateCamera>().enabled = true;
		Camera.main.BroadcastMessage("SetInputEnabled", true);
		Camera.main.BroadcastMessage("SetLotInputEnabled", true);
		Camera.main.BroadcastMessage("SetFaderEnable", true);
		Camera.main.BroadcastMessage("SetCameraEnabled", true);
		
		TopDownBoundingArea area = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if(area)
		{
			// smooth is 10 while the area is re-enabled and the UI controls are turned back on,
			// and it is set to 0 at the end.
			area.smooth = 10.0f;
			area.enabled = true;
		}	
		
		GameObject root = GameObject.FindWithTag("UIRoot");
		if(root)
		{
			root.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);
		}
		
		if(area)
		{
			area.smooth = 0.0f;
		}
	}
}
