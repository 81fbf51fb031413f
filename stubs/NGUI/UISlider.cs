// Replacement of NGUI's UISlider (outside code, not served by any registry): called members only; sliderValue is the older name of value.
public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}
