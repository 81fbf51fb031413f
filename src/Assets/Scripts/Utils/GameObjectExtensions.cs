using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helpers on GameObject: components up the hierarchy, layers, tags and the tint of NGUI widgets.
/// </summary>
public static class GameObjectExtensions
{
	public static T GetComponentInParents<T>(this GameObject gameObject) where T : Component
	{
		for (Transform t = gameObject.transform.parent; t != null; t = t.parent)
		{
			T component = t.GetComponent<T>();
			if (component != null)
				return component;
		}
		return null;
	}

	public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		if (component == null)
			component = gameObject.AddComponent<T>();
		return component;
	}

	/// <summary>
	/// Tints every widget under the object, except those whose object bears one of the excluded names.
	/// </summary>
	public static void SetColor(this GameObject gameObject, Color color, params string[] excludedNames)
	{
		UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets)
		{
			if (excludedNames != null && System.Array.IndexOf(excludedNames, widget.gameObject.name) >= 0)
				continue;
			widget.color = color;
		}
	}

	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform)
			child.gameObject.SetLayerRecursively(layer);
	}

	public static GameObject[] FindChildrenWithTag(this GameObject gameObject, string tag)
	{
		List<GameObject> found = new List<GameObject>();
		foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
		{
			if (t != gameObject.transform && t.gameObject.CompareTag(tag))
				found.Add(t.gameObject);
		}
		return found.ToArray();
	}
}
