using UnityEngine;

/// <summary>
/// Written from its caller (DirRoadWithRespawnPoint): marks a place on a road where a crashed player is put back.
/// </summary>
public class RespawnPoint : MonoBehaviour
{
}
