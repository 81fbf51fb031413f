using UnityEngine;

/// <summary>
/// The computer's vehicle that drives along the tracks (the crook of the police chase): its Movement runs it on its track,
/// AdjustSpeedMovement keeps it within reach of the player; the chase's audio finds it to give it its engine sound.
/// </summary>
[RequireComponent(typeof(Movement))]
public class TrackBot : MonoBehaviour
{

}
