// Replacement of the Unity community ocean shader's Boyancy (outside code): plain; there is no physics to float.
using UnityEngine;

public class Boyancy : MonoBehaviour
{
}
