using UnityEngine;

/// <summary>
/// Written from its caller (BoatStandings): a marker on a race track, under its ArcTrack; the markers in order give the
/// segments along which the standings measure how far a racer has come.
/// </summary>
public class RacerLaneProperties : MonoBehaviour
{
}
