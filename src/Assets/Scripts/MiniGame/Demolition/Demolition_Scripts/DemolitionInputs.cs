using UnityEngine;

public class DemolitionInputs : MonoBehaviour
{
	public bool GetKeyDown( KeyCode key )
	{
		return enabled && Input.GetKeyDown( key );
	}
}
