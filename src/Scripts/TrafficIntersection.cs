using UnityEngine;

/// <summary>
/// Marks a road piece as a crossing; AgentFactory spawns no vehicles or pedestrians on a road that holds one.
/// </summary>
public class TrafficIntersection : MonoBehaviour
{
}
