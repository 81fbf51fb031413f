using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helpers on Transform: clearing and counting children, finding a descendant by part of its name and a component up the hierarchy.
/// </summary>
public static class TransformExtensions
{
	public static void DestroyAllChildren(this Transform transform)
	{
		foreach (Transform child in transform)
			Object.Destroy(child.gameObject);
	}

	public static void DestroyAllChildrenImmediate(this Transform transform)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in transform)
			children.Add(child.gameObject);
		foreach (GameObject child in children)
			Object.DestroyImmediate(child);
	}

	public static T GetComponentInParents<T>(this Transform transform) where T : Component
	{
		return transform.gameObject.GetComponentInParents<T>();
	}

	public static int GetActiveChildCount(this Transform transform)
	{
		int count = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf)
				count++;
		return count;
	}

	// Depth first, the name compared without case ("l foot" finds "Bip01 L Foot").
	public static Transform SearchContains(this Transform transform, string part)
	{
		foreach (Transform child in transform)
		{
			if (child.name.IndexOf(part, System.StringComparison.OrdinalIgnoreCase) >= 0)
				return child;
			Transform found = child.SearchContains(part);
			if (found != null)
				return found;
		}
		return null;
	}
}
