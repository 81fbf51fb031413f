/*
 * Switches the camera between free zoom and a focus on a selected object, driven by the "Selected"
 * and "Unselected" messages. Selecting turns keyboard zoom off and hands the target to
 * FocusCamera. Unselecting clears the zoom, turns FocusCamera off and starts Reset, which eases
 * back to the pose stored in Start and then turns zoom back on.
 */
using System.Collections;
using UnityEngine;

public class CamMinifigController : MonoBehaviour
{
	public float delay = 0.35f;
	
	private float time;
	
	private KeyboardCamera m_keyboardCamera;
	private FocusCamera m_focusCamera;
	
	private Vector3 pos;
	private Quaternion rot;
	
	private void Awake()
	{
		Messenger<GameObject>.AddListener("Selected", OnFocused);
		Messenger.AddListener("Unselected", OnUnfocused);
		
		m_keyboardCamera = GetComponent<KeyboardCamera>();
        m_focusCamera = GetComponent<FocusCamera>();
	}
	
	private void OnDestroy()
	{
		Messenger<GameObject>.RemoveListener("Selected", OnFocused);
		Messenger.RemoveListener("Unselected", OnUnfocused);
	}

	private void Start()
	{
		pos = transform.position;
		rot = transform.rotation;
	}
	
	void OnFocused(GameObject target)
	{
		// Stops a running Reset so it cannot turn zoom input back on while the camera is focused.
		StopAllCoroutines();
		
		// disable input
        m_keyboardCamera.SendMessage("SetInputEnabled", false, SendMessageOptions.DontRequireReceiver);
		
		// Focus on the target
		m_focusCamera.target = target.transform;
		m_focusCamera.enabled = true;
	}
	
	void OnUnfocused()
	{
		// reset zoom input
		m_keyboardCamera.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
		
		// Lerp back to the original position
		m_focusCamera.target = null;
		m_focusCamera.enabled = false;
		
		StartCoroutine("Reset");
	}
	
	IEnumerator Reset()
	{
		time = 0;
		
		// With delay 0.35 and fixedDeltaTime 0.02, this runs for about 18 frames. Each frame
		// closes a fifth of the remaining gap, so the pose ends near the stored one rather than
		// exactly on it.
		while(delay > time)
		{
			time += Time.fixedDeltaTime;
		
			 transform.position = Vector3.Lerp( transform.position, pos, Time.fixedDeltaTime * 10);
		     transform.rotation = Quaternion.Slerp( transform.rotation, rot, Time.fixedDeltaTime * 10);
			yield return 0;
		}
		
		m_keyboardCamera.SendMessage("SetInputEnabled", true, SendMessageOptions.DontRequireReceiver);
	}
}
