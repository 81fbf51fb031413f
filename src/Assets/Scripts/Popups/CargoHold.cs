using UnityEngine;

// The airplane's cargo hold: the Airport minigame's results show the cargo line when the scene holds one.
public class CargoHold : MonoBehaviour
{
}
