using UnityEngine;

/// <summary>
/// Turns the showroom camera smoothly toward its target, the minifig that CamMinifigController focuses on; that controller
/// enables it with a target on "Selected" and disables it on "Unselected" to bring the camera back.
/// </summary>
public class FocusCamera : MonoBehaviour
{
	public Transform target;
	public float smooth = 5f;

	void LateUpdate()
	{
		if (target)
		{
			Quaternion look = Quaternion.LookRotation(target.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * smooth);
		}
	}
}
