/*
 * Manages which building stands on one city lot, which model is shown, and the animated change
 * between them. A coroutine started in Start waits a frame, reads this lot's saved type from User,
 * and shows either the finished low-poly model or an empty lot. Selecting the lot locks the camera
 * onto it, reveals its empty item spots and opens UIBuildingMenu, whose buttons preview types
 * through SetVisibleBuilding and record choices through SetSelectedBuilding. ConstructBuilding
 * pays through BuildingController and starts Construct, which rewinds the old rig, plays the new
 * one, swaps in the low-poly model and saves the type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public delegate void BuildingLotChangedDelegate(BuildingLot lot);

public class BuildingLot : Lot
{
	/// <summary>
	/// Construction animation time scales: normal while the lot is selected, fast otherwise.
	/// UnlockCamera also uses the fast value as the bounding area's smoothing.
	/// </summary>
	private const float ANIM_FAST_SPEED = 10;
	private const float ANIM_NORM_SPEED = 1;

	private AudioSource m_audio;
	/// <summary>
	/// Active is the type saved for this lot and actually built. Selected is the type last chosen
	/// in the menu. Visible is the type whose model is in the container now, which may be a hover
	/// preview.
	/// </summary>
	private BuildingType m_typeActive = BuildingType.INVALID; // = id
	private BuildingType m_typeSelected = BuildingType.INVALID; // = id
	private BuildingType m_typeVisible = BuildingType.INVALID; // = visual
	/// <summary>
	/// True from the start to the end of Construct. While it is set, ConstructBuilding ignores
	/// requests and SetVisibleBuilding does not swap models.
	/// </summary>
	private bool m_onConstuction = false;
	/// <summary>
	/// Zoom sent to the camera when the lot is selected. targetAngle is the yaw offset in degrees
	/// that LockCamera adds or subtracts.
	/// </summary>
	public float targetZoom = 0.8f;
	public float targetAngle = 15f;
	/// <summary>
	/// Zoom read back from CameraZoom in LockCamera and sent again by UnlockCamera.
	/// </summary>
	private float m_zoom = 0.5f;
	/// <summary>
	/// Item spots of the current low-poly model, keyed "L1", "L2" and so on. CreateBuilding refills
	/// it, and it is emptied for rig models and for the empty lot.
	/// </summary>
	private Dictionary<string, ItemLot> m_items = new Dictionary<string, ItemLot>();

	/// <summary>
	/// Raised once Init has shown the saved building, and again when Construct finishes.
	/// </summary>
	public event BuildingLotChangedDelegate onChange;

	public BuildingType buildingType
	{
		get { return m_typeActive; }
	}

    public bool IsOnConstruction
    {
        get { return m_onConstuction; }
    }

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
		StartCoroutine(LateStart());
	}

	IEnumerator LateStart()
	{
		// Overriding Start... need to delay this since Awake isn't called when disabled
		yield return 0;

		// Initialization is skipped if the component is disabled once the frame has passed.
		if (enabled)
			Init();
	}

	private void Init()
	{
		// An empty id maps to INVALID without asking User. Selected starts equal to active, so
		// SetSelectedVisible shows the saved type until a menu choice changes it.
		m_typeActive = !string.IsNullOrEmpty(id) ? SingletonBehaviour<User>.Instance.GetBuildingType(id) : BuildingType.INVALID;
		m_typeSelected = m_typeActive;

		if (m_typeActive != BuildingType.INVALID)
		{
			// The low-poly model must exist before CreateItems, because CreateBuilding fills
			// m_items with the spots that saved items go into. Empty spots stay hidden because the
			// lot is not selected yet.
			GameObject building = CreateBuilding(m_typeActive, BuildingCategory.LowPoly);
			CreateItems();
			HideEmptyItems();

			BuildingJob[] jobs = building.GetComponentsInChildren<BuildingJob>();
			if (jobs.Length > 0)
			{
				// Random.Range with ints excludes the upper bound, so with 3 jobs the index is 0,
				// 1 or 2 and exactly one job is dispatched.
				int index = UnityEngine.Random.Range(0, jobs.Length);
				jobs[index].DispatchJob(this);
			}
		}
		else
			CreateEmptyLot();

		if (onChange != null)
			onChange(this);

		SingletonBehaviour<MissionController>.Instance.UpdateBuildingsForNeighborhood();
	}

	private void ConstructBuilding(BuildingType type)
	{
		// Ignored when the requested type is already built or a construction is still running, so
		// PurchaseBuilding is not called in either case.
		if (m_typeActive != type
            && !m_onConstuction)
		{
            // call the controller to perform the purchase
            if (SingletonBehaviour<BuildingController>.Instance.PurchaseBuilding(type))
            {

                // Any hover preview is dropped back to the built model, and this lot's items are
                // cleared in ItemController, before construction replaces the model.
                SetActiveVisible();
                SingletonBehaviour<ItemController>.Instance.RemoveAllItemsFromLot(this.id);
                OnConstruct(type);

            }
            else
            {

                // A refused purchase only broadcasts UI_NoStud; nothing on the lot changes.
                Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
            }
		}
	}

	public override void OnSelectLot()
	{
		base.OnSelectLot();
		StartCoroutine("SelectLot");
	}

	/// <summary>
	/// The steps are spread over frames. The camera lock and bundle load start first, empty spots
	/// appear on the next frame, item colliders on the frame after, and the menu opens about 0.9
	/// seconds later.
	/// </summary>
	private IEnumerator SelectLot()
	{
		LockCamera();

		// The bundle load runs as its own coroutine and is not waited for.
		StartCoroutine(SingletonBehaviour<AssetBundleController>.Instance.LoadBundle("legobuildings.unity3d", false));

		ConstructionAnimation animation = (ConstructionAnimation)m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation));
		// A construction that is still playing continues at normal speed while the lot is
		// selected.
		if (animation)
			animation.timeScale = ANIM_NORM_SPEED;

		yield return 0;
		ShowEmptyItems();

		yield return 0;
		UnlockItems();

		// do this at the end to prevent occlusion confusion
		m_selected = true;
		collider.enabled = false;

		yield return new WaitForSeconds(0.90f);

		// The menu is bound to this lot before it is shown on the following frame.
		UIBuildingMenu.SetTarget(gameObject);

		yield return 0;
		UIBuildingMenu.Show();
	}

	public override void OnUnselectLot(bool swap)
	{
		// Item colliders are locked and the saved model restored in every case. The camera is
		// released and the menu hidden only when swap is true.
		base.OnUnselectLot(swap);
		LockItems();
		SetActiveVisible();

		if (swap)
		{
			UnlockCamera();
			UIBuildingMenu.Hide();
		}

		ConstructionAnimation animation = (ConstructionAnimation)m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation));
		// A running construction speeds up once the lot is no longer selected.
		if (animation)
			animation.timeScale = ANIM_FAST_SPEED;

		StartCoroutine(WaitAndHideEmptyItems());

		m_selected = false;
		SingletonBehaviour<MissionController>.Instance.UpdateBuildingsForNeighborhood();
		// Re-enabled so the lot can be clicked and selected again.
		collider.enabled = true;
	}

	void OnConstruct(BuildingType buildingType)
	{
		// Construct is stopped by name, which works because it is only started by name. Any
		// playing animation is stopped before the new run begins.
		StopCoroutine("Construct");
		ConstructionAnimation animation = (ConstructionAnimation)m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation));
		if (animation)
		{
			animation.Stop();
		}
		StartCoroutine("Construct", buildingType);
	}

	/// <summary>
	/// Builds buildingType in place of whatever the container holds, or clears the lot for INVALID.
	/// Example: going from a built type A to type B swaps A's low-poly model for its rig, jumps
	/// that rig to its finished state and plays it backwards. It then creates B's rig, plays it
	/// forward and finally shows B's low-poly model.
	/// </summary>
	private IEnumerator Construct(BuildingType buildingType)
	{
		m_onConstuction = true;
		m_typeSelected = buildingType;

		ConstructionAnimation animation = null;
		BuildingTag tag = (BuildingTag)m_modelContainer.GetComponentInChildren(typeof(BuildingTag));
		// destroy current if not the same
		if (tag)
		{
			// A different type is torn down first. If the same type stands as a finished low-poly
			// model, the coroutine ends. If the same type is still a rig, it falls through and its
			// construction is rebuilt from the start.
			if (tag.type != buildingType)
			{
				// A finished low-poly model has no animation. It is replaced by the same type's
				// rig, jumped to its end and ready to be played backwards.
				if (tag.category == BuildingCategory.LowPoly)
				{
					CreateBuilding(tag.type, BuildingCategory.Rig);
					animation = (ConstructionAnimation)m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation));
					tag = (BuildingTag)m_modelContainer.GetComponentInChildren(typeof(BuildingTag));
					if (null != tag)
						tag.purchased = true; // we wouldn't be here is we didn't purchase it
					if (animation)
						animation.SkipToEnd();
				}

				// rewind current construction
				animation = (ConstructionAnimation)m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation));
				if (animation)
				{
					Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.RewindBrick, null, MessengerMode.DONT_REQUIRE_LISTENER);
					animation.timeScale = m_selected ? ANIM_NORM_SPEED : ANIM_FAST_SPEED;
					// Waits until the reversed animation has finished before the new rig is
					// created.
					yield return animation.StartCoroutine("PlayReversed");
				}
			}
			else if (tag.category == BuildingCategory.LowPoly)
				yield break; // nothing to do
		}

		if (buildingType != BuildingType.INVALID)
		{
			// place new construction layer
			CreateBuilding(buildingType, BuildingCategory.Rig);
			tag = (BuildingTag)m_modelContainer.GetComponentInChildren(typeof(BuildingTag));
			
			// play new construction
			animation = (ConstructionAnimation)m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation));
			// Without an animation, the rig goes straight to the finished model and no analytics
			// event is logged.
			if (animation)
			{
				Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, null, MessengerMode.DONT_REQUIRE_LISTENER);
				animation.timeScale = m_selected ? ANIM_NORM_SPEED : ANIM_FAST_SPEED;
				// add analytics
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters["category"] = "Building";
				parameters["action"] = "Constructed";
				parameters["label"] = buildingType.ToString();
				SingletonBehaviour<AnalyticsManager>.Instance.LogEvent(parameters);

				// play forward animation
				yield return animation.StartCoroutine("Play");
			}

			Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
			// The rig is replaced by the finished low-poly model, which also rebuilds m_items.
			// Empty spots then follow the current selection.
			GameObject building = CreateBuilding(buildingType, BuildingCategory.LowPoly);
			if (!m_selected)
				HideEmptyItems();
            else
            {
                ShowEmptyItems();
            }
			
			BuildingJob[] jobs = building.GetComponentsInChildren<BuildingJob>();
			if (jobs.Length > 0)
			{
				int index = UnityEngine.Random.Range(0, jobs.Length);
				jobs[index].DispatchJob(this);
			}

			// Components on this object may handle OnCompleteConstruction; none is required.
			SendMessage("OnCompleteConstruction", buildingType, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
			// Clearing the lot stops the construction sound and shows the empty-lot model.
			CreateEmptyLot();
			buildingType = BuildingType.INVALID;
		}

		// The type is saved to User only after the animation ends. A construction restarted by
		// OnConstruct midway therefore never saves the interrupted type.
		m_typeActive = buildingType;
		if (onChange != null)
			onChange(this);
		SingletonBehaviour<User>.Instance.SetBuildingType(id, buildingType);
		SingletonBehaviour<User>.Instance.Save();

		// While the lot is selected, OnUnselectLot refreshes missions later instead.
		if (!m_selected)
			SingletonBehaviour<MissionController>.Instance.UpdateBuildingsForNeighborhood();
		m_onConstuction = false;
	}

	public void SetSelectedBuilding(BuildingType type)
	{
		m_typeSelected = type;
	}

	/// <summary>
	/// Shows a preview model for type, and does nothing if that type is already visible or a
	/// construction is running. Showing the built type again restores its placed items. Any other
	/// type gets locked item colliders and hidden empty spots.
	/// </summary>
	public void SetVisibleBuilding(BuildingType type)
	{
		if (type == m_typeVisible)
			return;
		
		if (!m_onConstuction)
		{
			if (type != BuildingType.INVALID)
			{
				CreateBuilding(type, BuildingCategory.LowPoly);
				if (type == m_typeActive)
				{
					CreateItems();
				}
				else
				{
					LockItems();
					HideEmptyItems();
				}
			}
			else
				CreateEmptyLot();
		}
	}

	public void SetSelectedVisible()
	{
		SetVisibleBuilding(m_typeSelected);
	}
	
	public void SetActiveVisible()
	{
		SetVisibleBuilding(m_typeActive);
	}

	/// <summary>
	/// Places each item that ItemController lists for this lot into the spot with the same id.
	/// Every spotID must be a key that CreateBuilding produced, such as "L2", or the dictionary
	/// indexer throws KeyNotFoundException.
	/// </summary>
	public void CreateItems()
	{
		List<BuildingItem> items = SingletonBehaviour<ItemController>.Instance.GetItemListForLot(id);
		for (int i = 0; i < items.Count; i++)
			m_items[items[i].spotID].Init(items[i].name);
	}

	IEnumerator WaitAndHideEmptyItems()
	{
		yield return 0;
		HideEmptyItems();
	}

	/// <summary>
	/// Only spots without an item are hidden here or shown in ShowEmptyItems; occupied spots are
	/// left as they are.
	/// </summary>
	public void HideEmptyItems()
	{
		foreach (KeyValuePair<string, ItemLot> item in m_items)
		{
			if (item.Value.empty)
				item.Value.SetItemHidden(true);
		}
	}

	public void ShowEmptyItems()
	{
		foreach (KeyValuePair<string, ItemLot> item in m_items)
		{
			if (item.Value.empty)
				item.Value.SetItemHidden(false);
		}
	}

	public void LockItems()
	{
		// Item spots stop taking clicks until UnlockItems turns their colliders back on.
		foreach (KeyValuePair<string, ItemLot> item in m_items)
			item.Value.collider.enabled = false;
	}

	public void UnlockItems()
	{
		foreach (KeyValuePair<string, ItemLot> item in m_items)
			item.Value.collider.enabled = true;
	}

	/// <summary>
	/// Turns the camera toward the lot. The angle starts as the yaw of the lot's backward direction
	/// and shifts by targetAngle to the side given by MathUtil.AngleDirection for the camera's
	/// flattened forward. Example: a lot facing +Z has a backward yaw of 180, so the rotation sent
	/// is 195 when the direction is -1 and 165 otherwise.
	/// </summary>
	void LockCamera()
	{
		// lock camera angle & zoom
		Camera.main.SendMessage("Focus", transform);
		Camera.main.SendMessage("SetZoom", targetZoom);
		m_zoom = Camera.main.GetComponent<CameraZoom>().zoom;

		float angle = Quaternion.LookRotation(-transform.forward).eulerAngles.y;
		Vector3 forward = Camera.main.transform.forward;
		forward.y = 0f;
		
		float dir = MathUtil.AngleDirection(transform.forward, forward, Vector3.up);
		if (dir == -1f)
			angle = angle + targetAngle;
		else
			angle = angle - targetAngle;
		
		Camera.main.SendMessage("SetRotation", angle);

		// disable camera pan input
		Camera.main.BroadcastMessage("SetInputEnabled", false);

		// disable screen controls
		GameObject canvas = GameObject.FindWithTag("UIRoot");
		if (canvas)
			canvas.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);

		// disable non-custom bouding areas
		TopDownBoundingArea bound = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if (bound)
			bound.enabled = false;
	}

	/// <summary>
	/// Undoes LockCamera. It restores the stored zoom, sets the rotation to 45 and re-enables the
	/// bounding area and screen controls. Camera unfocus and pan input follow after 0.35 seconds.
	/// </summary>
	void UnlockCamera()
	{
		// unlock camera angle & zoom
		Camera.main.SendMessage("SetZoom", m_zoom);
		Camera.main.SendMessage("SetRotation", 45f);

		TopDownBoundingArea bound = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if (bound)
		{
			bound.smooth = ANIM_FAST_SPEED;
			bound.enabled = true;
		}
		
		// enable screen controls
		GameObject canvas = GameObject.FindWithTag("UIRoot");
		if (canvas)
			canvas.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);

		// Started by name so that OnFocused can cancel it.
		StartCoroutine("UnfocusAfterSeconds", 0.35f);

		if (bound)
			bound.smooth = 0;
	}

	/// <summary>
	/// If OnFocused arrives within the 0.35 seconds, the camera is not unfocused and its pan input
	/// is not re-enabled.
	/// </summary>
	public void OnFocused(GameObject obj)
	{
		StopCoroutine("UnfocusAfterSeconds");
	}

	IEnumerator UnfocusAfterSeconds(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Camera.main.SendMessage("OnUnfocus");
		Camera.main.BroadcastMessage("SetInputEnabled", true);
	}

	/// <summary>
	/// Replaces the container's contents with the model for buildingType and category, and returns
	/// it. The result is null when BuildingController returns none; m_typeVisible is updated either
	/// way.
	/// </summary>
	public GameObject CreateBuilding(BuildingType buildingType, BuildingCategory category)
	{
		m_modelContainer.DestroyAllChildrenImmediate();
		m_items.Clear();

		GameObject building = SingletonBehaviour<BuildingController>.Instance.CreateBuilding(buildingType, category);
		if (building != null)
		{
			building.transform.parent = m_modelContainer;
			building.transform.localPosition = Vector3.zero;
			// The model takes the world rotation of the container's parent.
			building.transform.rotation = m_modelContainer.transform.parent.rotation;
		}

		if (category == BuildingCategory.LowPoly)
		{
			// Low-poly models number their ItemLot spots L1, L2, and so on, in the order
			// GetComponentsInChildren finds them across the whole lot. For example, three spots
			// become L1, L2 and L3. Rigs get no spots.
			ItemLot[] items = this.GetComponentsInChildren<ItemLot>();
			for (int i = 0; i < items.Length; i++)
			{
				items[i].id = "L" + (i + 1);
				m_items.Add(items[i].id, items[i]);
			}
		}

		m_typeVisible = buildingType;
		return building;
	}
	
	/// <summary>
	/// Works like CreateBuilding, but uses the empty-lot model, creates no item spots and sets
	/// INVALID as the visible type.
	/// </summary>
	GameObject CreateEmptyLot()
	{
		m_modelContainer.DestroyAllChildrenImmediate();
		
		GameObject building = SingletonBehaviour<BuildingController>.Instance.CreateEmptyLot();
		if (building != null)
		{
			building.transform.parent = m_modelContainer;
			building.transform.localPosition = Vector3.zero;
			building.transform.rotation = m_modelContainer.transform.parent.rotation;
		}
		m_typeVisible = BuildingType.INVALID;
		m_items.Clear();
		return building;
	}

	/// <summary>
	/// Editor-only outline of the lot volume in the lot's local space: a 24 by 16 by 16 box centred
	/// 8 units up, so its base sits at the lot origin.
	/// </summary>
	void OnDrawGizmos()
	{
		if (Application.isPlaying)
			return;
		
		Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
		Gizmos.color = new Color(1f, 0f, 0f, 1f);
		Gizmos.DrawWireCube(new Vector3(0, 8, 0), new Vector3(24f, 16f, 16f));
		Gizmos.color = new Color(1f, 0f, 0f, 0.2f);
		Gizmos.DrawCube(new Vector3(0, 8, 0), new Vector3(24f, 16f, 16f));
	}
}
