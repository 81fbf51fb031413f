/*
 * Each frame, projects the target box collider's bounds through targetCamera into viewport space,
 * applies that rectangle as a scissor rect, and moves this object to the viewport height of the
 * bounds centre.
 */
using UnityEngine;

public class CameraMask : MonoBehaviour
{
	public Camera targetCamera;
	public BoxCollider target;
	public Rect rect;
	
	// Update is called once per frame
	void Update ()
	{
		UpdatePosition();
	}
	
	public void UpdatePosition()
	{
		if (target)
		{
			Vector3 c1 = targetCamera.WorldToViewportPoint(target.bounds.center - target.bounds.extents);			
			Vector3 c2 = targetCamera.WorldToViewportPoint(target.bounds.center + target.bounds.extents);
			
			Vector3 s = c2 - c1;
			
			// This trims 2.5% of the width from each side; for example, corners at x 0.2 and 0.6
			// give a rect starting at 0.21 with width 0.38.
			rect = new Rect(c1.x + s.x* 0.025f, c2.y - s.y, s.x * 0.95f, s.y);
			if (rect.width != 0 || rect.height != 0)
			{
				Scissor.SetScissorRect(camera, rect);
			}
			
			transform.localPosition = new Vector3(0, targetCamera.WorldToViewportPoint(target.bounds.center).y, 0);
		}
	}
}
