/*
 * Lets the user drag on this object's collider to move a target's position along one axis of a
 * plane fixed to this transform.
 */
using UnityEngine;

public class DragInteraction : ObjectInteraction
{
	public Vector3 normal = Vector3.forward;
	public Vector2 axis = Vector2.up;
    private bool m_dragging = false;
    public float sensitivity = 1f;

    private Vector3 m_lastPoint = Vector3.zero;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_lastPoint = GetPoint();

            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                // A drag only begins when the press lands on this object's own collider.
                if (hit.collider == collider)
                {
                    m_dragging = true;
                }
            }
        }

        if (m_dragging && Input.GetMouseButton(0))
        {
            Vector3 currentPoint = GetPoint();
            Vector3 dt = currentPoint - m_lastPoint;
            // The movement is projected onto axis and divided by target.scale. For example, axis
            // (0,1), a 0.5 upward move, scale 2 and sensitivity 1 add 0.25.
            target.position += (axis.y * dt.y + axis.x * dt.x) / target.scale * sensitivity;
			target.position = Mathf.Clamp01(target.position);
			m_lastPoint = currentPoint;
        }
        else
        {
            // Releasing the button ends the drag, and a new press on the collider is needed to
            // resume.
            m_dragging = false;
        }
    }
    
	/// <summary>
	/// Returns the ray direction scaled by its distance to the plane, or zero when the ray misses
	/// the plane; callers only use the difference between two calls.
	/// </summary>
	private Vector3 GetPoint()
	{
		Plane plane = new Plane(transform.TransformDirection(normal), transform.position);
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float enter = 0;
        if (plane.Raycast(ray, out enter))
        {
            return ray.direction * enter;
        }
        return Vector3.zero;
	}
}
