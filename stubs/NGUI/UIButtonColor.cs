// Replacement of NGUI's UIButtonColor (outside code, not served by any registry): called members only; keeps its state, tints nothing.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	protected State mState = State.Normal;

	public State state { get { return mState; } set { SetState(value, false); } }

	public virtual void SetState(State state, bool instant) { mState = state; }

	protected virtual void OnHover(bool isOver)
	{
		if (enabled && mState != State.Disabled && mState != State.Pressed) SetState(isOver ? State.Hover : State.Normal, false);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled && mState != State.Disabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}
