// Replacement of EasyTouch's Gesture (outside code, not served by any registry): the pinch event argument.
public class Gesture
{
	public float deltaPinch;
}
