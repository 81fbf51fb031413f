/*
 * A mover component is added to a character for one obstacle move and destroyed when the move
 * ends. Begin stores the nodes, turns off normal movement and sets an animator bool named after
 * the move. Update then eases the position from the segment's start point toward the current node
 * and turns the character to face opposite the node's forward. When a segment's time runs out, it
 * moves to the next node or calls End. End restores movement, snaps the character onto the last
 * node and removes itself.
 */
using UnityEngine;
using System;

public class TweenObstacleBridge : MonoBehaviour, ITweenObstacle
{
	protected ObstacleNode[]	m_nodes;
	private float				m_time 				= 0;
	private Vector3 			m_sourcePosition;
	private Quaternion			m_sourceRotation;
	private Lorrorio.Core.Interpolate.Function	_ease;
	private TweenAnimationType 	m_animationType		= TweenAnimationType.Unknown;
	protected int				m_index				= 0;
	protected bool				m_ended				= false;
	
	/// <summary>
	/// nodes must hold at least one node, and an Animator must exist in the children. The bool name
	/// is the lowercased enum name, e.g. PoleJump gives "polejump".
	/// </summary>
	public virtual void Begin(ObstacleNode[] nodes, TweenAnimationType animationType)
	{
		_ease = Lorrorio.Core.Interpolate.Ease(nodes[0].easeType);
		m_nodes = nodes;
		m_animationType = animationType;
		m_index = 0;
		m_sourcePosition = transform.position;
		m_sourceRotation = transform.rotation;
		
		SendMessage("OnSetMovementEnabled", false, SendMessageOptions.DontRequireReceiver);
		SendMessage("OnSetCEnabled", false, SendMessageOptions.DontRequireReceiver);
		
		GetComponentInChildren<Animator>().SetBool(m_animationType.ToString().ToLower(), true);
	}
	
	public virtual void End()
	{
		SendMessage("OnSetMovementEnabled", true, SendMessageOptions.DontRequireReceiver);
		
		if (GetComponentInChildren<Animator>())
			GetComponentInChildren<Animator>().SetBool(m_animationType.ToString().ToLower(), false);
		
		transform.position = m_nodes[m_nodes.Length - 1].nodeTransform.position;
		transform.rotation = Quaternion.LookRotation(-m_nodes[m_nodes.Length - 1].nodeTransform.forward);
		Destroy(this);
	}
	
	/// <summary>
	/// Each segment starts from wherever the character is now and uses the new node's easing.
	/// </summary>
	protected virtual void NextNode()
	{
		m_sourcePosition = transform.position;
		m_sourceRotation = transform.rotation;
		m_time = 0;
		m_index++;		
		_ease = Lorrorio.Core.Interpolate.Ease(m_nodes[m_index].easeType);
	}
	
	protected virtual void Update()
	{
		if (!m_ended)
		{
			m_time += Time.deltaTime;
			
			float t = m_time / GetDuration(m_index);
			
			transform.position = GetInterpolatedPosition(m_time);
			// Multiplying t by 3 finishes the turn in a third of the segment, since Slerp clamps
			// t; for a 0.6 s Frontflip the facing settles after 0.2 s.
			transform.rotation = Quaternion.Slerp(m_sourceRotation, Quaternion.LookRotation(-m_nodes[m_index].nodeTransform.forward), t * 3.0f);
			
			// On the last node End runs; otherwise the next segment begins with its timer reset to
			// zero.
			if (t >= 1.0f)
			{
				if (m_index >= m_nodes.Length - 1)
				{
					End();
				}
				else
				{				
					NextNode();
				}
			}
		}
	}
	
	/// <summary>
	/// Each axis is eased separately from the start value over the total change, using elapsed time
	/// against the segment duration.
	/// </summary>
	private Vector3 GetInterpolatedPosition(float elapsed)
	{
		Vector3 distance 	= m_nodes[m_index].nodeTransform.position - m_sourcePosition;
		
		float x				= _ease(m_sourcePosition.x, distance.x, elapsed, GetDuration(m_index));
		float y				= _ease(m_sourcePosition.y, distance.y, elapsed, GetDuration(m_index));
		float z				= _ease(m_sourcePosition.z, distance.z, elapsed, GetDuration(m_index));
		
		return new Vector3(x, y, z);
	}
	
	/// <summary>
	/// Only PoleJump uses index, picking durations for segments 0, 1 and 2; every other type has
	/// one fixed length, and Unknown falls back to 0.7 s.
	/// </summary>
	public virtual float GetDuration(int index)
	{
		switch (m_animationType)
		{
		case TweenAnimationType.Frontflip:
			return 0.6f;
		case TweenAnimationType.Roll:
			return 0.93f;
		case TweenAnimationType.PoleJump:
			return new float[] {0.1f, 1.0f, 0.47f}[index];
		case TweenAnimationType.SlideUnderBelly:
			return 1.46f;
		case TweenAnimationType.SlideOverBelly:
			return 1.10f;
		case TweenAnimationType.SlideUnderBack:
			return 1.16f;
		case TweenAnimationType.SlideOverBack:
			return 1.23f;
		case TweenAnimationType.HandStandFlip:
			return 0.8f;
		case TweenAnimationType.HandStandSideFlip:
			return 0.8f;
		case TweenAnimationType.JumpRoll:
			return 0.93f;
		case TweenAnimationType.JumpSingleHand:
			return 0.56f;
		}
		return 0.7f;
	}
}
