/*
 * Turns left mouse presses into OnClick messages. Each frame that input is enabled, a ray from the
 * main camera through the pointer is cast against the Default layer only. If the first collider
 * hit carries a Clickable, its object receives OnClick.
 */
using UnityEngine;

public class ClickableInput : MonoBehaviour
{
    private bool m_inputEnabled = true;

    public void SetInputEnabled (bool b)
    {
        m_inputEnabled = b;
    }

    void Update()
    {
        if ( m_inputEnabled && Input.GetMouseButtonDown(0))
        {
            RaycastHit hitInfo;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // The bit mask has only the Default layer set, so colliders on every other layer are
            // ignored.
            if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Default")))
            {
                Clickable clickable = hitInfo.collider.GetComponent<Clickable>();
                if (null != clickable)
                {
                    // SendMessage reaches the protected OnClick by name, which a direct call from
                    // here could not.
                    clickable.SendMessage("OnClick");
                }
            }
        }
    }
}
