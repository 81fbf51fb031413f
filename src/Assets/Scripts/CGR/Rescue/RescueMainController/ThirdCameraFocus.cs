using UnityEngine;

/// <summary>
/// Written from its caller (StormAction): on the main camera, enabled in place of CameraFollow while a storm holds
/// the player; it keeps the camera looking at its target, as LookAtWithCorrection does.
/// </summary>
public class ThirdCameraFocus : LookAtWithCorrection
{
}
