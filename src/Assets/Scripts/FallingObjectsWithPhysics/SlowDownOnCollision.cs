using UnityEngine;
using System.Collections;

/// <summary>
/// Slow down on collision.
/// </summary>
public class SlowDownOnCollision : MonoBehaviour	
{
	/// <summary>
	/// Slow down engine force.
	/// </summary>
	public float slowDownEnginePower;
	
	/// <summary>
	/// The slow down max speed.
	/// </summary>
	public float slowDownMaxSpeed;
	
	/// <summary>
	/// Delay to normal speed.
	/// </summary>
	public float delayToNormalSpeed;
	
	/// <summary>
	/// Gets or sets a value indicating whether automatically destroy this object.
	/// </summary>
	/// <value>
	/// <c>true</c> if automatically destroy; otherwise, <c>false</c>.
	/// </value>
	public bool autoDestruct = false;
	
	/// <summary>
	/// Gets or sets the submarine.
	/// </summary>
	/// <value>
	/// The submarine.
	/// </value>
	private PhysicSubmarine m_submarine;
	
	/// <summary>
	/// Gets or sets the tween target.
	/// </summary>
	/// <value>
	/// The tween target.
	/// </value>
	private GameObject m_tweenTarget;
	
	/// <summary>
	/// Raises the awake event.
	/// </summary>
	void Awake()
	{
		//Initializing variable
		m_submarine = FindObjectOfType<PhysicSubmarine>();
		// A PhysicSubmarine must exist in the scene, or this line throws.
		m_tweenTarget = m_submarine.gameObject;
	}
	
	/// <summary>
	/// Slows the down.
	/// </summary>
	public void SlowDown()
	{
		// Slow the submarine down
		m_submarine.OnSlowDown(delayToNormalSpeed, slowDownMaxSpeed);		
		
		// Destroy this object afterwards if requested
		if (autoDestruct)
			StartCoroutine("AutoDestroy");
		
		// Add punch stuff
		iTween.PunchRotation(m_tweenTarget, iTween.Hash("amount", new Vector3(-20, 0, 0), "time", 2f, "islocal", true));			
        // The punch uses local offsets over 2 seconds. It runs even when the submarine ignores the
        // slow-down because one is already in progress.
        iTween.PunchPosition(m_tweenTarget, iTween.Hash("amount", new Vector3(5, 0, 0), "time", 2f, "islocal", true));
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	/// <returns>
	/// The destroy.
	/// </returns>
	IEnumerator AutoDestroy()
	{
		// Waits as long as the slow-down lasts. The slow-down coroutine runs on the submarine, so
		// destroying this object does not cut it short.
		yield return new WaitForSeconds(delayToNormalSpeed);

		Destroy(this.gameObject);
	}
}
