/*
 * Turns a click, as opposed to a drag, on a Lot into a selection, and keeps a stack of the
 * selected lots. A press on the Default layer records the Lot and the pointer position. Moving
 * more than dragThreshold pixels before release drops the pick. On release, lots are popped until
 * the top is the clicked lot's parent, and then the clicked lot is pushed.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotInput : MonoBehaviour
{
	private Lot m_clicked;
	
	private Vector3 m_clickedPosition;
	public float dragThreshold = 10f;
	
	public bool unselectOnClick = true;
	
	private Stack<Lot> m_stack = new Stack<Lot>();
    private bool m_inputEnabled = true;
	
	void Awake()
	{
		m_clicked = null;
	}

    public void SetLotInputEnabled(bool b) {
        m_inputEnabled = b;
    }
	
	void Update()
	{
        if (SingletonBehaviour<InputEventFallthrough>.Instance.GetMouseButtonDown())
        {
            RaycastHit hit;
            if (true == Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Default")))
            {
                // Disabling input only stops new picks on press; a release still runs the unselect
                // pass.
                if (m_inputEnabled) {
                    m_clickedPosition = Input.mousePosition;

                    m_clicked = hit.collider.GetComponent<Lot>();

                    if (null != m_clicked && false == m_clicked.enabled)
                    {
                        m_clicked = null;
                    }
                }
            }
        }
        else if (SingletonBehaviour<InputEventFallthrough>.Instance.GetMouseButtonUp())
        {
            RaycastHit hit;
            if (null != m_clicked && true == Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Default")))
            {
                Lot lot = hit.collider.GetComponent<Lot>();
                if (lot != m_clicked)
                {
                    m_clicked = null;
                }
            }

            // Clicking the innermost selected lot again changes nothing.
            if (m_stack.Count > 0 && m_stack.Peek() == m_clicked)
            {
                m_clicked = null;
                return;
            }

            // For example, with stack A, B and a click on C whose parent is A, B is popped and C
            // is pushed. A lot whose parent is not on the stack empties it, one with no parent Lot
            // pops nothing, and a click on nothing empties it when unselectOnClick is set.
            while (m_stack.Count > 0 && ((unselectOnClick && null == m_clicked) || ((null != m_clicked && m_clicked.parent != null) && m_stack.Peek() != m_clicked.parent)))
            {
                // The flag is true only when no new lot is being selected.
                m_stack.Pop().gameObject.SendMessage("OnUnselectLot", (null == m_clicked), SendMessageOptions.DontRequireReceiver);
            }

            if (null != m_clicked)
            {
                m_stack.Push(m_clicked);
                m_clicked.gameObject.SendMessage("OnSelectLot", SendMessageOptions.DontRequireReceiver);
                m_clicked = null;
            }
        }
        else
        {
            if (Vector3.Distance(Input.mousePosition, m_clickedPosition) > dragThreshold)
            {
                m_clicked = null;
            }
        }
	}
	
	public void Unselect()
	{
        while (m_stack.Count > 0)
        {
            m_stack.Pop().gameObject.SendMessage("OnUnselectLot", (null == m_clicked), SendMessageOptions.DontRequireReceiver);
        }
		
		m_clicked = null;
	}
}
