using UnityEngine;

// Written for the build: a place where the divers hide from the sharks (Divers takes the nearest).
public class HideSpot : MonoBehaviour
{
}
