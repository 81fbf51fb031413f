using UnityEngine;

/// <summary>
/// Stand-in for the game's bridge to the iOS native side. ShowNoConnectionWindow opens the device's own
/// "no connection" dialog there; no device is here, so it only logs that the dialog would show.
/// </summary>
public class iOSNativeCallHandler
{
    public static void ShowNoConnectionWindow()
    {
        Debug.Log("iOSNativeCallHandler: no connection window");
    }
}
