/*
 * A button that clears every lot selection through the main camera's LotInput.
 * SetInputEnabled(false) greys it, makes it ignore clicks and turns its collider off.
 */
using UnityEngine;

public class UILotInputUnselect : MonoBehaviour
{    
    private LotInput m_input;

    private bool m_inputEnabled = true;
	
	void Awake()
	{
		m_input = Camera.main.GetComponent<LotInput>();
	}

    void OnClick()
    {
        if (m_inputEnabled && m_input)
        {
            m_input.Unselect();
        }
    }
	
	public void SetInputEnabled(bool b)
	{
		this.gameObject.SetColor(b ? Color.white : Color.gray, null);
		m_inputEnabled = b;
		
		collider.enabled = b;
	}
}
