/*
 * Confirm and cancel handlers for minifig customisation. Cancel asks the UICustomMinifig to reset
 * and broadcasts Unselected. Valid advances the showroom tutorial, if one exists, and saves before
 * the same reset.
 */
using UnityEngine;

public class UIConfirm : MonoBehaviour
{
	public GameObject valid;
	public GameObject cancel;
	public UICustomMinifig m_customMinifig;

	ShowroomTutorial m_showroomTutorial;
	
	// Use this for initialization
	void Start ()
	{	
		if(!m_customMinifig)
		{
			m_customMinifig = FindObjectOfType(typeof(UICustomMinifig)) as UICustomMinifig;
		}
		m_showroomTutorial = FindObjectOfType(typeof(ShowroomTutorial)) as ShowroomTutorial;
	}
	
	public void Cancel()
	{
		m_customMinifig.SendMessage("ResetCustom", SendMessageOptions.DontRequireReceiver);
		Messenger.Broadcast("Unselected", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	public void Valid()
	{
		if(m_showroomTutorial)
		{
			// With RequireReceiver, Unity logs an error if nothing on the tutorial object handles
			// Next.
			m_showroomTutorial.SendMessage("Next", SendMessageOptions.RequireReceiver);
		}
		
		m_customMinifig.SendMessage("Save", SendMessageOptions.DontRequireReceiver);
		// Runs after Save, so the saved state is what remains once the reset and deselection
		// happen.
		Cancel();
	}
}
