using System;

/// <summary>
/// The kinds of items a lot takes, as flags (ItemLot.mask, ItemProp.category).
/// </summary>
[Flags]
public enum ItemCategory
{
	Tree = 1 << 0,
	Bench = 1 << 1,
	Light = 1 << 2,
	Decoration = 1 << 3,
}
