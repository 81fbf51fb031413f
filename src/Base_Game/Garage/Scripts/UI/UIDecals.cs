/*
 * Price button for unlocking a vehicle customization. SetVehicle must run first to set the
 * vehicle, the index and the price shown.
 */
using UnityEngine;

public class UIDecals : MonoBehaviour 
{
    public Garage garage;

	private int m_price = 0;
	public int Price { get { return m_price; } }

	public UILabel label;

	private string m_current;
	private int m_index = 0;

    private VehicleCategory[] m_vehicleCategory;

    void Awake()
    {
        if(label == null)
        {
        	label = GetComponentInChildren<UILabel>();
        }
    }
	
	public void OnClick()
	{		
		// The unlock happens only when the user's studs cover the price; it then deducts, saves
		// and broadcasts the index. Otherwise UI_NoStud is broadcast.
		if (User.Instance.GetStuds() >= m_price) 
		{
			VehiclePartController.Instance.UnlockVehicle(m_current, m_index);
			User.Instance.RemoveStuds(m_price);
			User.Instance.Save();
			Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.UnlockedElement, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<int>.Broadcast("OnChangeVehicle", m_index, MessengerMode.DONT_REQUIRE_LISTENER);
        } 
		else 
			Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
	}	

	public void SetVehicle(string vehicle, int index)
	{
		m_current = vehicle;
		m_index = index;
		m_price = VehiclePartController.Instance.GetCustomizationCost(m_current, m_index);
		// The price gets group separators, e.g. 12500 shows as 12,500$ in a culture using commas;
		// red marks a price the user cannot afford.
		label.text = string.Format("{0:#,###0}", m_price) + "$";
		label.color = User.Instance.HasStuds(m_price) ? Color.white : Color.red;
	}
}
