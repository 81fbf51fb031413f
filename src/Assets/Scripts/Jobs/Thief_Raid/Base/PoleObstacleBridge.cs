/*
 * A pole obstacle takes its nodes from the inspector and attaches a tween mover that plays one
 * animator bool per node. When a node is reached, its triggerName is set true and the previous
 * node's is set false. Each segment lasts loopTime, or animLength when loopTime is zero. At the
 * end, the last node's animation keeps playing for its animLength before Kill clears it and
 * removes the component.
 */
using UnityEngine;

public class PoleObstacleBridge : ObstacleBridge
{
	public ObstacleNode[] nodes;
	
	public override ITweenObstacle GetObstacleComponent(Collider playerCollider)
	{
		return playerCollider.GetComponent<PoleTweenObstacleBridge>();
	}
	
	public override ITweenObstacle AddObstacleComponent(GameObject player)
	{
		return player.AddComponent<PoleTweenObstacleBridge>();
	}
	
	public override ObstacleNode[] GetNodes()
	{
		return nodes;
	}
}

public class PoleTweenObstacleBridge : TweenObstacleBridge
{	
	/// <summary>
	/// m_ended stops the base Update from moving the character. Movement is re-enabled at once
	/// while the final animation keeps playing. Base End is not called, so the transform is not
	/// snapped to the last node.
	/// </summary>
	public override void End()
	{
		m_ended = true;	
		
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null)
		{
			if (m_nodes.Length > m_index - 1 && m_nodes[m_index - 1] != null)
			{
				animator.SetBool(m_nodes[m_index - 1].triggerName, false);				
			}
			if (m_nodes.Length > m_index && m_nodes[m_index] != null)
			{
				animator.SetBool(m_nodes[m_index].triggerName, true);	
			}
		}
		if (m_nodes.Length > m_index && m_nodes[m_index] != null)
		{
			// Kill runs only if the current node exists; its animLength sets how long the final
			// animation plays before the component goes.
			Invoke("Kill", m_nodes[m_index].animLength);
		}
		
		SendMessage("OnSetMovementEnabled", true, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Clears the last node's animator bool and destroys only this component, not the character.
	/// </summary>
	void Kill()
	{
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null && m_nodes.Length > m_index - 1 && m_nodes[m_index - 1] != null)
		{
			animator.SetBool(m_nodes[m_nodes.Length - 1].triggerName, false);
		}
		Destroy(this);
	}
	
	/// <summary>
	/// The base call has already advanced m_index, so m_index - 1 is the node just finished and
	/// m_index is the one starting.
	/// </summary>
	protected override void NextNode()
	{
		base.NextNode();
		
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null)
		{
			if (m_nodes.Length > m_index - 1 && m_nodes[m_index - 1] != null)
			{
				animator.SetBool(m_nodes[m_index - 1].triggerName, false);				
			}
			if (m_nodes.Length > m_index && m_nodes[m_index] != null)
			{
				animator.SetBool(m_nodes[m_index].triggerName, true);				
			}
		}
	}
	
	/// <summary>
	/// A zero duration makes the base Update divide by zero. That gives infinity for positive
	/// elapsed time, so such a node is passed on the next frame.
	/// </summary>
	public override float GetDuration(int index)
	{
		if (m_nodes.Length > index && m_nodes[index] != null)
		{
			ObstacleNode node = m_nodes[index];
			if (node.loopTime != 0)
			{
				return node.loopTime;
			}
			return node.animLength;
		}
		return 0.0f;
	}
}
