/*
 * Base for selectable lots. Awake finds the child Model container and an optional Pulse object,
 * which stays hidden until OnSelectLot shows it and OnUnselectLot hides it again. LotInput sends
 * these messages and uses parent to relate nested lots.
 */
using UnityEngine;

public abstract class Lot : MonoBehaviour
{
	public string id;
	
	protected Lot m_parent;
	protected Transform m_modelContainer;
	protected GameObject m_selectionGraphic;
	
	protected bool m_selected = false;
	
	public Transform modelContainer { get { return m_modelContainer; } }
	
	public Lot parent
	{
		get
		{
			// A lot with no parent Lot keeps null here, so the search is repeated on every read.
			if(null == m_parent)
			{
				m_parent = gameObject.GetComponentInParents<Lot>();
			}
			
			return m_parent;
		}
	}
	
	protected virtual void Awake() 
	{
		m_modelContainer = transform.Find("Model");
		
		Transform pulse = transform.Find("Pulse");
		if(null != pulse)
		{
			m_selectionGraphic = pulse.gameObject;
			m_selectionGraphic.SetActive(false);
		}
	}

	// Use this for initialization
	protected virtual void Start()
	{
		m_parent = gameObject.GetComponentInParents<Lot>();
	}
	
    // Callbacks
	public virtual void OnSelectLot() {
		if(null != m_selectionGraphic)
		{
			m_selectionGraphic.SetActive(true);
		}
	}
	
	public virtual void OnUnselectLot(bool swap) {
		if(null != m_selectionGraphic)
		{
			m_selectionGraphic.SetActive(false);
		}
	}
	
}
