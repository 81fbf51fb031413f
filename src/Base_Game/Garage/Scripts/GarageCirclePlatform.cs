/*
 * Spins a ring of target platforms around this transform in eased steps and lets only the platform
 * at the current index be dragged. Arrow buttons send ChangePosition and then OnMoveAtAngle. The
 * first locks every platform and steps the index; the second starts the ChangeAngle coroutine,
 * which feeds the eased angle that Update applies on top of initRotation. When a step ends, the
 * platform at the new index is unlocked and OnChangeVehicle is broadcast with that index. Category
 * or vehicle selection messages reset the carousel to index 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;

public class GarageCirclePlatform : MonoBehaviour
{
	public Interpolate.EaseType easeType;
	public Interpolate.Function ease;
    public float distance = 10f;
	public Transform[] targets;
    public float speed = 50f;
    public float duration = 1f;
	/// <summary>
	/// time and angle hold the progress of the running step; angle is measured from initRotation,
	/// which is captured at the start of each step.
	/// </summary>
	private float time = 0f;
	private float angle = 0f;
	public float initAngle = 0f;
	/// <summary>
	/// Set while a step runs; it blocks new steps and index changes until the step ends.
	/// </summary>
	private bool onRotation = false;
	private Quaternion initRotation;
	/// <summary>
	/// Index of the platform the carousel faces, kept within 0 to 2 by ChangePosition.
	/// </summary>
	private int index = 0;
	private Transform m_transform;
    /// <summary>
    /// Both lists are filled in Awake in the same order as targets, so one index addresses all
    /// three alike.
    /// </summary>
    private List<DragObject> m_dragObjects = new List<DragObject>();
    private List<PlatformsOrientation> m_platformsOrientation = new List<PlatformsOrientation>();

	void Awake()
	{
		// Each listener added here is removed in OnDestroy.
		Messenger<VehicleType>.AddListener("SelectCategory", OnSelectCategory);
		Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);
		m_transform = transform;
        for (int i = 0; i < targets.Length; i++)
        {
            m_dragObjects.Add(targets[i].GetComponent<DragObject>());
            m_platformsOrientation.Add(targets[i].GetComponent<PlatformsOrientation>());
        }
    }

	void Start () 
	{
		ease = Interpolate.Ease(easeType);
		initRotation = m_transform.localRotation;

        InitPositionsSpot(distance);
        UnlockedRotation(index);
		for (int i = 0; i < targets.Length; i++) 
		{
            targets[i].localRotation = Quaternion.Euler(0, 60f, 0);
		}
	}

	private void OnSelectCategory(VehicleType type) { Reset(); }
	private void OnSelectVehicle(string vehicle) { Reset(); }

	/// <summary>
	/// Cancels any step and snaps the carousel to identity rotation and index 0. It then relocks
	/// all platforms, gives platform 0 a 60 degree local yaw, unlocks it and reports vehicle 0.
	/// </summary>
	private void Reset()
	{
		// Stopping by name works because OnMoveAtAngle starts ChangeAngle by name.
		if (onRotation)
			StopCoroutine("ChangeAngle");
		for (int i = 0; i < targets.Length; i++) 
			targets[i].position = Vector3.zero;
						
		m_transform.localRotation = Quaternion.identity;
		index = 0;
		angle = 0f;
		initRotation = Quaternion.identity;
		onRotation = false;
        LockedRotation();
        targets[index].localRotation = Quaternion.Euler(0, 60f, 0);
        UnlockedRotation(index);
        Messenger<int>.Broadcast("OnChangeVehicle", 0, MessengerMode.DONT_REQUIRE_LISTENER);
	}

    /// <summary>
    /// Steps the index with wraparound, e.g. 2 + 1 becomes 0 and 0 - 1 becomes 2; during a running
    /// step only the locking happens.
    /// </summary>
    private void ChangePosition(int amout)
    {
        LockedRotation();
        if (!onRotation)
        {
            index += amout;
            if (index < 0) index = 2;
            else if (index > 2) index = 0;
        }
    }

    /// <summary>
    /// Turns off dragging on every platform and hands their heading to PlatformsOrientation;
    /// clearing init stops DragObject from rotating until Initialize runs again.
    /// </summary>
    void LockedRotation()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            m_dragObjects[i].init = false;
            m_dragObjects[i].enabled = false;
            m_platformsOrientation[i].enabled = true;
        }
    }

    /// <summary>
    /// Hands the platform at index back to DragObject; Initialize re-captures its rotation and the
    /// mouse position so dragging starts without a jump. Indices past the end are ignored.
    /// </summary>
    void UnlockedRotation(int index)
    {
        if (targets.Length > index)
        {
            m_platformsOrientation[index].enabled = false;
            m_dragObjects[index].enabled = true;
            m_dragObjects[index].Initialize();
        }
    }

	void OnMoveAtAngle(float _angle)
	{               
		// Ignored while a step runs, so repeated clicks do not stack rotations.
		if (onRotation == false)
		{
			onRotation = true;
			StopCoroutine("ChangeAngle");
			StartCoroutine("ChangeAngle", _angle);
		}
	}

    /// <summary>
    /// Eases angle from 0 to the magnitude of _angle over duration seconds and then restores the
    /// sign, so an _angle of -120 ends at -120. initRotation is captured first, so each step turns
    /// from wherever the previous one stopped.
    /// </summary>
    private IEnumerator ChangeAngle(float _angle)
	{
		time = 0f;        
        initRotation = m_transform.localRotation;
        while (duration > time)
		{
            time = Mathf.Clamp(time + Time.deltaTime, 0, duration);
			angle = ease(0, Mathf.Abs(_angle), time, duration);
			angle *= Mathf.Sign(_angle);
			yield return 0;
		}
        // Once the step ends, this stops the rotation sound, clears the busy flag, unlocks the new
        // current platform and announces its index.
        Messenger<GarageAudio.Audio, string>.Broadcast("GarageAudio", GarageAudio.Audio.Rotation, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
		onRotation = false;
        UnlockedRotation(index);
        Messenger<int>.Broadcast("OnChangeVehicle", index, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public GameObject GetCurrentVehicle()
    {
        // The current index selects from the Garage's list of current vehicles.
        return (GameObject.FindObjectOfType(typeof(Garage)) as Garage).GetCurrentVehicles()[index];
    }

	/// <summary>
	/// Places targets around this transform at radius _distance, keeping each target's height. Each
	/// target goes opposite the unit direction at _angle: with initAngle 0, three targets and
	/// distance 10, the first lands at centre x - 10 and the rest follow 120 degrees apart. 360 /
	/// targets.Length is integer division.
	/// </summary>
	public void InitPositionsSpot(float _distance)
	{
		float _angle = initAngle;
		for (int i = 0; i < targets.Length; i++)
		{
			targets[i].position = (m_transform.position - targets[i].position).normalized * _distance;

			float x = m_transform.position.x + Mathf.Cos (_angle * Mathf.Deg2Rad);
			float y = m_transform.position.z + Mathf.Sin (_angle * Mathf.Deg2Rad);
			Vector3 newPos = new Vector3(x, targets[i].position.y, y); 

			Vector3 _dir = (new Vector3(m_transform.position.x, targets[i].position.y, m_transform.position.z) - newPos).normalized * _distance;
			targets[i].position = new Vector3(m_transform.position.x, targets[i].position.y, m_transform.position.z) + _dir;

            _angle += 360 / targets.Length;
		}
	}

	void Update()
	{
		// Applied every frame, so the carousel follows angle whether or not a step runs.
		m_transform.localRotation = Quaternion.AngleAxis(angle, Vector3.up) * initRotation;
	}

	void OnDestroy()
	{
		Messenger<VehicleType>.RemoveListener("SelectCategory", OnSelectCategory);
		Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);
	}
}
