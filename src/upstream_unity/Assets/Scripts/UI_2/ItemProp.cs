using UnityEngine;

/// <summary>
/// Marks an item prefab (a prop placed on an item spot of a building lot): its category and the size of spot it needs.
/// </summary>
public class ItemProp : MonoBehaviour
{
	public ItemCategory category;
	public int width = 1;
	public int depth = 1;
}
