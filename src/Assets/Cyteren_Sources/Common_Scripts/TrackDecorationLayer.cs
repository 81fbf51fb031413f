using UnityEngine;

/// <summary>
/// A set of decorations laid along tracks; a Road hands its layer to the decoration containers under it.
/// </summary>
public class TrackDecorationLayer : MonoBehaviour
{
}
