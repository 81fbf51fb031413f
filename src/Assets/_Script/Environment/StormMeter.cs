/*
 * Shows the Progress of a SnowStorm found in the scene on this object's UISlider, easing toward it
 * each frame. It tints sprites from green through yellow at half to red when full.
 */
using UnityEngine;

public class StormMeter : MonoBehaviour
{
	public UISprite sprites;
	
	UISlider slider;
	
	SnowStorm snowStorm;
	
	public float smooth = 10.0f;

	void Awake()
	{
		slider = GetComponent<UISlider>();
		
		if(null == snowStorm)
		{
			snowStorm = FindObjectOfType(typeof(SnowStorm)) as SnowStorm;
		}
		
		if(snowStorm)
		{
			// Awake already takes one easing step toward the storm's value.
			slider.sliderValue = Mathf.Lerp(slider.sliderValue, snowStorm.Progress, Time.deltaTime * smooth);
		}
	}

	void Update()
	{
		if(snowStorm)
		{
			slider.sliderValue = Mathf.Lerp(slider.sliderValue, snowStorm.Progress, Time.deltaTime * smooth);
		}
		
		if(slider.sliderValue > 0.5f)
		{
			// Example: a value of 0.75 gives t = 0.5, halfway from yellow to red; 0.25 sits
			// halfway from green to yellow.
			sprites.color = Color.Lerp(Color.yellow, Color.red, (slider.sliderValue - 0.5f) * 2);
		}
		else
		{
			sprites.color = Color.Lerp(Color.green, Color.yellow, slider.sliderValue * 2);
		}
	}
}
