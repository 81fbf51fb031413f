using UnityEngine;

/// <summary>
/// Holds the decorations of a track piece; layer is the decoration layer of the road it belongs to (set by Road).
/// </summary>
public class TrackDecorationContainer : MonoBehaviour
{
	public TrackDecorationLayer layer;
}
