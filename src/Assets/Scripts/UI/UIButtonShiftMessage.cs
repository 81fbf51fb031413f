/*
 * Forwards UI input to a named method on a target object through SendMessage, firing only for the
 * event chosen in trigger. Press and release go through a coroutine that repeats Send while the
 * button is held. Send passes this button's gameObject as the argument and uses this object when
 * no target is set.
 */
using System.Collections;
using UnityEngine;

public class UIButtonShiftMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick
	}

	public GameObject target;
	public string functionName;
	public UIButtonShiftMessage.Trigger trigger;
	public bool includeChildren;
	private bool mStarted;
	private bool mHighlighted;
	private float m_time;
	private bool m_isPressed;

	private void Start()
	{
		this.mStarted = true;
	}

	private void OnEnable()
	{
		// mStarted is set only in Start, so this re-check runs only on later re-enables, and only
		// if the widget was hovered when last seen.
		if (this.mStarted && this.mHighlighted)
		{
			this.OnHover(UICamera.IsHighlighted(base.gameObject));
		}
	}

	private void OnHover(bool isOver)
	{
		if (base.enabled)
		{
			if ((isOver && this.trigger == UIButtonShiftMessage.Trigger.OnMouseOver) || (!isOver && this.trigger == UIButtonShiftMessage.Trigger.OnMouseOut))
			{
				this.Send();
			}
			this.mHighlighted = isOver;
		}
	}

	private void OnPress(bool isPressed)
	{

		this.m_isPressed = isPressed;
		if ((isPressed && this.trigger == UIButtonShiftMessage.Trigger.OnPress) || (!isPressed && this.trigger == UIButtonShiftMessage.Trigger.OnRelease))
		{
			base.StartCoroutine(pressed());
		}
	}

	/// <summary>
	/// m_time is never reset inside the loop, so once it passes 0.2 Send runs about every 0.2 s
	/// plus one frame while held. On release, m_isPressed is already false and the loop is skipped.
	/// </summary>
	IEnumerator pressed()
	{
		m_time = 0f;
		while(m_isPressed)
		{
			m_time += Time.fixedDeltaTime;
			if(m_time >= 0.2f)
			{
				Send();
				yield return new WaitForSeconds(0.2f);
			}

			yield return 0;
		}

		// A tap shorter than 0.2 s sends exactly once here.
		if(m_time < 0.2f && !m_isPressed)
		{
			Send();
		}

	}

	private void OnClick()
	{
		if (base.enabled && this.trigger == UIButtonShiftMessage.Trigger.OnClick)
		{
			this.Send();
		}
	}

	private void OnDoubleClick()
	{
		if (base.enabled && this.trigger == UIButtonShiftMessage.Trigger.OnDoubleClick)
		{
			this.Send();
		}
	}

	private void Send()
	{
		if (string.IsNullOrEmpty(this.functionName))
		{
			return;
		}
		if (this.target == null)
		{
			this.target = base.gameObject;
		}
		// includeChildren reaches the target and every descendant, because GetComponentsInChildren
		// also returns the target's own Transform.
		if (this.includeChildren)
		{
			Transform[] componentsInChildren = this.target.GetComponentsInChildren<Transform>();
			Transform[] array = componentsInChildren;
			for (int i = 0, imax = array.Length; i < imax; ++i)
			{
				Transform transform = array[i];
				transform.gameObject.SendMessage(this.functionName, base.gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			this.target.SendMessage(this.functionName, base.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
