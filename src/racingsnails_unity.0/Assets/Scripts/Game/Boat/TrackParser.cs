using UnityEngine;

/// <summary>
/// Written from its caller (BoatStandings): marks the start of a race track without lane markers, under its ArcTrack;
/// the standings then measure from it to the end of the track's last arc.
/// </summary>
public class TrackParser : MonoBehaviour
{
}
