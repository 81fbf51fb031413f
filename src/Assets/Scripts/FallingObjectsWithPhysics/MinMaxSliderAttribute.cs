using UnityEngine;

/// <summary>
/// Marks a Vector2 field as a range (x = min, y = max) bounded by min and max; the editor draws it as a slider.
/// </summary>
public class MinMaxSliderAttribute : PropertyAttribute
{
	public readonly float min;
	public readonly float max;

	public MinMaxSliderAttribute(float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}
