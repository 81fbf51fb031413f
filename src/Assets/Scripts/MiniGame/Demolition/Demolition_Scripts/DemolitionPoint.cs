using UnityEngine;

public class DemolitionPoint : MonoBehaviour
{
	public Transform buildingPart;
	public GameObject activeSprite;
	public GameObject inactiveSprite;
	
	private bool m_active = false;
	private bool m_hidden = false;
	
	public void SetActiveState()
	{
		m_active = true;
		Refresh();
	}
	
	public void SetInactiveState()
	{
		m_active = false;
		Refresh();
	}
	
	public void Hide( bool e )
	{
		m_hidden = e;
		Refresh();
	}
	
	private void Refresh()
	{
		activeSprite.SetActive( !m_hidden && m_active );
		inactiveSprite.SetActive( !m_hidden && !m_active );
	}
}
