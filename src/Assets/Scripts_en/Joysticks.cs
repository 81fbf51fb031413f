/*
 * Abstract base keeping a 2D joystick position that subclasses write and callers read.
 */
using UnityEngine;

public abstract class Joysticks : MonoBehaviour {
	
	protected Vector2 m_position = Vector2.zero;
	public Vector2 Position { get { return m_position; } }
	
}
