/*
 * Tilts this object about its local x axis toward whatever lies under the cursor. When dragMode is
 * set, a virtual cursor moved by dragging with the left button is used instead of the real cursor.
 * Each physics step it casts a ray from the main camera through that screen point against the
 * layers in mask. It then eases the local rotation toward a pitch derived from the hit point. When
 * locked is set, it instead eases toward a fixed pitch of -lockAngle.
 */
using UnityEngine;

public class AngleToMouse : MonoBehaviour 
{
    public LayerMask mask;
    public bool locked = false;
    public bool dragMode = false;

    private Vector3 input;
    private Vector3 lastPosition;

    public float smooth = 5;

    public float lockAngle = 30;
    public float margin = 0.1f;

    void Start()
    { 
        // The virtual cursor starts at the screen centre, for example (960, 540) on a 1920x1080
        // screen. Integer division drops the half pixel on odd sizes.
        input = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        lastPosition = Input.mousePosition;
    }


	void FixedUpdate()
	{
        if(dragMode)
        { 
            if(Input.GetMouseButton(0))
            { 
                // Mouse movement since the last step is added only while the button is held.
                // lastPosition is updated either way, so releasing and pressing again doesn't make
                // the cursor jump.
                input += Input.mousePosition - lastPosition;
            }

            lastPosition = Input.mousePosition;

            // Keeps the virtual cursor inside the screen.
            input.x = Mathf.Clamp(input.x, 0, Screen.width);
            input.y = Mathf.Clamp(input.y, 0, Screen.height);
        }
        else
        { 
            input = Input.mousePosition;
        }

        // Without a main camera nothing rotates, though the drag position is still tracked.
        if(null != Camera.main)
        { 
            Ray mouse = Camera.main.ScreenPointToRay(input);
            if (false == locked)
            { 
                RaycastHit hit;

                // If the ray hits nothing in mask, the rotation is left as it is for this step.
                if(Physics.Raycast(mouse, out hit, float.PositiveInfinity, mask.value))
                {
                    Vector3 projection = hit.point;            
                    Vector3 forwardProjection = projection;
                    forwardProjection.y = transform.position.y;

                    // Fetch the direction (if you imagine the 2d plane :P)
                    float direction = MathUtil.AngleDirection(transform.position - projection, transform.position - forwardProjection, Vector3.Cross(mouse.direction, Vector3.up));
                    // only need x component
                    float angle = direction < 0 ? -(Vector3.Angle(transform.position - projection, transform.position - forwardProjection)) : 0;

                    // The target pitch is the negated angle between two vectors: the one from this
                    // object to the hit point, and the one to that point raised to this object's
                    // height. When MathUtil.AngleDirection returns a non-negative value, the
                    // target is 0 instead. The Slerp factor Time.deltaTime * smooth closes part of
                    // the gap each step rather than snapping.
                    transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(angle, 0, 0), Time.deltaTime * smooth);
                }
            }
            else
            { 
                transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(-lockAngle, 0, 0), Time.deltaTime * smooth);
            }
        }
	}
}
