using UnityEngine;

// Written from its caller (DriveIntroCamera): an arrow that turns toward its target once the intro sets update.
public class ArrowOrientation : MonoBehaviour
{
	public Transform target;

	public bool update;

	void Update()
	{
		if(update && target != null)
		{
			transform.LookAt(target);
		}
	}
}
