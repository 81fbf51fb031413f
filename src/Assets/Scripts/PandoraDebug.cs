using UnityEngine;

/// <summary>
/// The project's log, on top of Unity's: messages carry an optional category.
/// </summary>
public static class PandoraDebug
{
	public static void LogInfo(object message, string category)
	{
		Debug.Log("[" + category + "] " + message);
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}
}
