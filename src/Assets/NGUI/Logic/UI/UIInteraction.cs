/*
 * Each frame, raycasts from the mouse up to 20 units against the "3D GUI Object" layer. When a new
 * collider is hit, this object moves onto it and the first child of a scene UIInteraction is
 * shown; a miss hides that child. A click broadcasts the hovered collider's GameObject as
 * "Interaction".
 */
using UnityEngine;

public class UIInteraction : MonoBehaviour {

    private UIInteraction obj;
    private new Collider collider;
    public float distance = 20;
    void Awake()
    {
        obj = FindObjectOfType(typeof(UIInteraction)) as UIInteraction;
    }

	void Update () {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 20f, 1 << LayerMask.NameToLayer("3D GUI Object")))
        {
            // Moves only when the hovered collider changes.
            if (this.collider != hit.collider)
            {
                transform.position = hit.collider.transform.position;
                obj.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                this.collider = hit.collider;
            }
        }
        else
        {
            collider = null;
            obj.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
	}

    void OnClick()
    {
        Messenger<GameObject>.Broadcast("Interaction", collider.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
