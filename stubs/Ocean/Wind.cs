// Replacement of the Unity community ocean shader's Wind (outside code): the wave scale it stores (misspelt as in the package).
using UnityEngine;

public class Wind : MonoBehaviour
{
	public float waveSacale = 1f;
}
