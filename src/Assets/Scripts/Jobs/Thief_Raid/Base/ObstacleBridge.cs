/*
 * A trigger volume starts a tweened obstacle move for the player or an enemy who stays inside it
 * while facing roughly along the obstacle's forward. The mover component and its nodes come from
 * three overridable methods, so subclasses can swap both. A component is attached only when none
 * is present, so one move runs at a time per character. The class also plays a sound per animation
 * type and drives a particle system's gravity from the player's distance and heading.
 */
using UnityEngine;

public enum TweenAnimationType
{
	Unknown,
	Frontflip,
	Roll,
	PoleJump,
	SlideUnderBelly,
	SlideOverBelly,
	SlideUnderBack,
	SlideOverBack,
	HandStandFlip,
	HandStandSideFlip,
	JumpRoll,
	JumpSingleHand
}

/// <summary>
/// One waypoint of a move: position and facing from nodeTransform, the easing for the segment, and
/// the animator bool, length and loop time read by the pole variant.
/// </summary>
[System.Serializable]
public class ObstacleNode
{
	public float				loopTime;
	public string 				triggerName;
	public float				animLength;
	public Transform			nodeTransform;
	public Lorrorio.Core.Interpolate.EaseType	easeType;
}

public class ObstacleBridge : AbstractObstacleBridge 
{	
	public TweenAnimationType 	animationType;
	public Transform			destination;
	public ParticleSystem 		system;
	
	private Transform 			m_player;
	private CharacterMovement	movement;
	
	void Start()
	{
		m_player = GameObject.FindWithTag("Player").transform;
		movement = GameObject.FindWithTag("Player").GetComponent<CharacterMovement>();
	}
	
	void OnTriggerStay(Collider other)
	{
		// && binds tighter than ||, so enemies qualify whether or not player input is enabled.
		if (other.CompareTag("Player") && movement.inputEnabled || other.CompareTag("Enemy"))
		{
			// Gives 0 when facing the same way and 1 when perpendicular or opposite; below 0.4
			// means the dot product exceeds 0.6, within about 53 degrees.
			float angle = 1.0f - Mathf.Clamp01(Vector3.Dot(transform.forward, other.transform.forward));
			if (angle < 0.4f)
			{
				ITweenObstacle obstacle = GetObstacleComponent(other);
				if (obstacle == null)
				{
					obstacle = AddObstacleComponent(other.gameObject);
					BroadcastMessage("CreateObject", SendMessageOptions.DontRequireReceiver);
					obstacle.Begin(GetNodes(), animationType);
					Audio();
				}
			}			
		}
	}
	
	public override ITweenObstacle GetObstacleComponent(Collider playerCollider)
	{
		return playerCollider.GetComponent<TweenObstacleBridge>();
	}
	
	public override ITweenObstacle AddObstacleComponent(GameObject player)
	{
		return player.AddComponent<TweenObstacleBridge>();
	}
	
	/// <summary>
	/// A single node at destination with default easing and zero times, so the move goes straight
	/// there.
	/// </summary>
	public override ObstacleNode[] GetNodes()
	{
		ObstacleNode[] nodes = new ObstacleNode[1];
		nodes[0] = new ObstacleNode();
		nodes[0].nodeTransform = destination;
		return nodes;
	}
	
	void Update()
	{
		if (system && m_player)
		{
			float angle = 1.0f - Mathf.Clamp01(Vector3.Dot(transform.forward, m_player.forward));
			// Takes the larger of a distance term and the heading term. Example: at 10 units the
			// distance term is (10 - 5) / 10 = 0.5, so with angle 0.2 gravity is 0.5. It is 0
			// within 5 units and 1 beyond 15.
			system.gravityModifier = Mathf.Max(Mathf.Clamp01((Vector3.Distance(transform.position, m_player.position) - 5.0f) / 10.0f), angle);
		}
	}
	
	private void Audio()
	{
		ThiefRaidAudio.AudioEnum audio;
		if (animationType == TweenAnimationType.PoleJump)
		{
    		audio = ThiefRaidAudio.AudioEnum.PoleSlide;
		}
		else if (animationType == TweenAnimationType.Roll)
		{
			audio = ThiefRaidAudio.AudioEnum.Dodging;
		}
		else if (animationType == TweenAnimationType.SlideOverBack || animationType == TweenAnimationType.SlideOverBelly)
		{
			audio = ThiefRaidAudio.AudioEnum.Slidding;
		}
		else
		{
			// Every animation type not listed above plays the jumping sound.
			audio = ThiefRaidAudio.AudioEnum.jumping;
		}
		
		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", audio, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
