using UnityEngine;

/// <summary>
/// The speed of a rival or a track runner: the drive cinematics hold rivals with 0 and release them with 1,
/// BoatRotation pitches and lifts the boat with it.
/// </summary>
public class SpeedController : MonoBehaviour
{
	public float speed = 1f;
}
