/*
 * Moves this object along one local axis to follow a slider's value. Start records the resting
 * coordinate on the chosen axis, and each Update offsets from that point by range times the part
 * of the slider that is not filled, so a full slider sits exactly at the rest point.
 */
using UnityEngine;

public class ArrowMeter : MonoBehaviour
{
	public UISlider sprite;
		
	public Orientation orientation = Orientation.Vertical;
	
	public float range = 100f;
	
	float postionY;
	float positionX;
	
	public enum Orientation
	{
		Horizontal,
		Vertical
	}
	

	void Awake()
	{
		if(sprite == null)
		{
			sprite = gameObject.GetComponentInParent<UISlider>();
		}
	}

	void Start ()
	{
		if(orientation == Orientation.Vertical)
		{	
			postionY = transform.localPosition.y;
		}
		else if(orientation == Orientation.Horizontal)
		{
			positionX = transform.localPosition.x;
		}
	}
		
	void Update ()
	{
		if(sprite)
		{
			if(orientation == Orientation.Vertical)
			{
				// Example: with range 100 and value 0.25, the offset is 100 - 25 = 75 below the
				// rest point; a value of 1 gives no offset.
				transform.localPosition = new Vector3(transform.localPosition.x, postionY - (range - range * sprite.value), transform.localPosition.z);
			}
			else if(orientation == Orientation.Horizontal)
			{
				transform.localPosition = new Vector3(positionX - (range - range * sprite.value), transform.localPosition.y, transform.localPosition.z);
			}
		}
	}
}
