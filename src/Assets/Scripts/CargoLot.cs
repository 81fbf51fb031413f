/*
 * A lot holds at most one cargo model under its Model child, pushes itself to CargoController in
 * Start and pops itself when destroyed. Once dispatched, it picks one random cargo flag out of its
 * type, tints the pulse and indicator to match, and fills itself. Trailers get cargo only when the
 * controller finds an empty target lot, while other lots get it half the time. LoadCargo and
 * UnloadCargo move cargo objects in and out, and the GUID id lets other scripts match broadcast
 * lots to their own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;

public class CargoLot : Lot
{
    public CargoType          type = CargoType.Red;
	public CargoTransportType transport;

	[HideInInspector]
	public Transform spotTransform;

	public ParticleSystem tt;

	// current cargo containing
	CargoTemplate      cargo;
	
	// Sprite indicator
	GameObject         m_indicator;
    GameObject         m_successIndicator;
	
	// Graphical feedbacks
	GameObject[]       m_selectGraphics;

	// tuto
	TrainTutorial      m_tuto;

	Transform          m_pulse;
	Transform          m_plane;

	// possible cargo types per lot
	List<int>          m_cargo = new List<int>();
	UISprite           m_spriteIndicator;

	// available lot
	CargoLot           m_cargoTarget;

	// controller
	CargoController    m_cargoController;

	/// <summary>
	/// Count of live trailer lots, shared by all instances; it staggers trailer dispatch and drops
	/// again as trailers are destroyed.
	/// </summary>
	static int         m_count = 0;

    protected override void Awake()
    {
		Messenger.AddListener("NextTrain", Unregister);


		m_tuto = FindObjectOfType(typeof(TrainTutorial)) as TrainTutorial;

        m_modelContainer   = transform.Find("Model");
        spotTransform      = transform.Find("Spot");
		m_pulse            = transform.Find("Pulse");
		m_plane            = transform.Find("Plane");

        // look at the different feedbacks available and cache them
        Transform success  = transform.Find("Success");
        if (success != null)
        {
            m_successIndicator = success.gameObject as GameObject;
            
            if (m_successIndicator != null)
            {
                m_successIndicator.SetActive(false);
            }
        }

        Transform indicator = transform.Find("Indicator");
        if (indicator != null)
        {
            m_indicator = indicator.gameObject as GameObject;
            if (m_indicator != null)
            {
                UISprite[] sprites = m_indicator.GetComponentsInChildren<UISprite>();
                for (int i = 0; i < sprites.Length; ++i)
                {
                    if (sprites[i].name == "SpriteTransport")
                    {
                        m_spriteIndicator = sprites[i];
                    }
                }

                m_indicator.SetActive(false);
            }
        }

        // A fresh GUID per lot; CargoTruck and FarmerTransport compare ids to tell which lot a
        // message or trigger refers to.
        id = System.Guid.NewGuid().ToString();
    }

	protected override void Start()
	{
		if (transport == CargoTransportType.Trailer)
		{
			m_count++;
		}
		m_cargoController = CargoController.Instance;
		if (m_cargoController)
		{
			m_cargoController.Push(this);
		}

		CargoLotVisual();

		// Outside the tutorial every lot dispatches; during it, trailers always do and other lots
		// only once the stage reaches FIRST_TRUCK.
		if (m_tuto == null)
		{
			StartCoroutine("DispatchCargo");
		}
		else if (transport == CargoTransportType.Trailer)
		{
			StartCoroutine("DispatchCargo");
		}
		else if (m_tuto.Stage >= TrainTutorial.TrainTutorialstage.FIRST_TRUCK)
		{
			StartCoroutine("DispatchCargo");
		}
	}

    void OnDestroy()
    {
		if (transport == CargoTransportType.Trailer)
		{
			if (m_cargoController && m_cargoTarget)
			{
				// A destroyed trailer hands the target lot it was given back to the controller
				// through PushBack.
				m_cargoController.PushBack(m_cargoTarget);
			}
			m_count--;
			m_cargoTarget = null;
		}

		if (m_cargoController)
		{
			m_cargoController.Pop(this);
		}

		Messenger.RemoveListener("NextTrain", Unregister);
    }

    public bool IsEmpty
    {
        get { return cargo == null ? true : false; }
    }

    public void LoadCargo(GameObject obj, bool atZero = true)
    {
        if (cargo != null)
        {
            return;
        }

        // Cargo lives as a child of the model container, and UnloadCargo relies on it being child
        // 0.
        obj.transform.parent        = m_modelContainer;
        
        if (atZero)
        {
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
        }

        cargo = obj.GetComponent<CargoTemplate>() as CargoTemplate;
    }

    public GameObject UnloadCargo()
    {
        if (cargo == null)
        {
            return null;
        }

        // Takes the first child of the model container as the cargo object and detaches it from
        // the lot.
        GameObject obj = (m_modelContainer.GetChild(0) as Transform).gameObject;
        if (obj)
        {
            obj.transform.parent = null;
        }

        cargo = null;

        return obj;
    }

    public override void OnUnselectLot(bool swap)
    {
        // CargoLotVisual fills only slot 0, with the pulse; the null check skips the empty slot 1.
        if (m_selectGraphics.Length > 0)
        {
            for (int i = 0; i < m_selectGraphics.Length; ++i)
            {
                if (m_selectGraphics[i] != null)
                {
                    m_selectGraphics[i].SetActive(swap);
                }
            }
        }
    }

    public void ShowIndicator(bool e)
    {
        if (m_indicator != null)
        {
            m_indicator.SetActive(e);
        }
    }

	public void CreateCargo(bool empty)
	{
		// update visual (plane material + indicator)
		if (type.ToIndex() >= 0)
		{
			// Public overload: restyles the lot for its current type and, unless empty is true,
			// fills it with a random cargo regardless of any target lot.
			SetVisual((int)type.ToIndex());
		}

		// destroy previous model
		m_modelContainer.DestroyAllChildren();

		if (!empty)
		{
			GameObject obj = CargoFactory.Instance.CreateRandomCargo(type);
			if (obj != null)
			{
				obj.transform.parent        = m_modelContainer;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localRotation = Quaternion.identity;

				cargo = obj.GetComponent<CargoTemplate>() as CargoTemplate;
			}
		}
		else
		{
			cargo = null;
		}
	}

	public void GetRandomCargoType()
	{
		m_cargo = GetCargoTypes();
		
		m_cargo.Shuffle();
		
		if (m_cargo.Count > 0)
		{
			// Turns the shuffled bit index back into a single-flag type; with no flags set, type
			// keeps its old value.
			type = (CargoType)(1 << m_cargo[0]);
		}
	}

	IEnumerator DispatchCargo()
	{
		// pause to make sure that all cargo has been created
		if (transport == CargoTransportType.Trailer)
		{
			// StartCoroutine runs this up to the first yield inside Start, right after m_count was
			// raised, so the nth trailer to start waits n × 0.01 s; for example, the third waits
			// 0.03 s, which spreads the trailers over time.
			yield return new WaitForSeconds(0.01f * m_count);
		}
		else
		{
			yield return null;
		}

		m_cargo = GetCargoTypes();
		
		if (m_cargo.Count > 0)
		{
			m_cargo.Shuffle();

			type = (CargoType)(1 << m_cargo[0]);

			SetVisual((int)type.ToIndex());

			CreateCargo();
		}

		yield return null;
	}

	void CreateCargo()
	{
		// destroy previous model
		m_modelContainer.DestroyAllChildren();
		
		GameObject obj   = null;
		m_cargoTarget    = null;

		if (transport == CargoTransportType.Trailer)
		{
			// get a lot available to unload
			m_cargoTarget = CargoController.Instance.GetAvailableCargotTrain(this);
			// With no target lot, and outside the tutorial or from FIRST_TRUCK on, the parent
			// vehicle is destroyed through its SwitchCargo.
			if (m_cargoTarget == null)
			{
				if (m_tuto == null || m_tuto.Stage >= TrainTutorial.TrainTutorialstage.FIRST_TRUCK)
				{
					SwitchCargo cargoSwitch = gameObject.GetComponentInParents<SwitchCargo>();
					if (cargoSwitch)
					{
						cargoSwitch.DestroyVehicle(true);
					}
				}
			}
			else
			{
				// A trailer carries cargo only when its target lot is empty and can receive it.
				if (m_cargoTarget.IsEmpty)
				{
					obj = CargoFactory.Instance.CreateRandomCargo(type);
				}
			}
		}
		else
		{
			// truck
			if (Random.Range(0, 2) == 0)
			{
				// Random.Range with ints excludes the upper bound, so this is 0 or 1 and the lot
				// gets cargo half the time.
				obj = CargoFactory.Instance.CreateRandomCargo(type);
			}
		}

		if (obj != null)
		{
			obj.transform.parent        = m_modelContainer;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;

			cargo = obj.GetComponent<CargoTemplate>() as CargoTemplate;
		}

		if (m_tuto != null)
		{
			// disable collider while the tuto is not complete
			if (m_tuto.Stage != TrainTutorial.TrainTutorialstage.Complete)
			{
				gameObject.collider.enabled = false;
			}
		}
	}

	public void EnablePulse(bool enabled)
	{
		m_pulse.gameObject.SetActive(enabled);
	}

	void Unregister()
	{
		if (transport == CargoTransportType.Trailer)
		{
			// On NextTrain a trailer leaves the controller early; OnDestroy still calls Pop again
			// later.
			CargoController.Instance.Pop(this);
		}
	}

    public void Success()
	{
        if (m_successIndicator != null)
        {
            m_successIndicator.SetActive(true);
        }
    }

	bool IsCargoTypeSet(CargoType _type)
	{
		return (type).IsSet(_type);
	}

	void CargoLotVisual()
	{
		m_selectGraphics    = new GameObject[2];
		m_selectGraphics[0] = m_pulse.gameObject;
	}

	List<int> GetCargoTypes()
	{
		List<int> cargoTypes = new List<int>();
		
		foreach (CargoType t in System.Enum.GetValues(typeof(CargoType)))
		{
			// Collects the bit index of every enum value set in this lot's type, dropping any -1
			// from ToIndex.
			if (IsCargoTypeSet(t))
			{
				int index = t.ToIndex();
				if (index != -1)
				{
					cargoTypes.Add(index);
				}
			}
		}

		return cargoTypes;
	}

	void SetIndicator(int index)
	{
		if (m_spriteIndicator != null)
		{
			string spriteName = string.Empty;
			// The index is a bit position, so 1 << index rebuilds the single flag; values not
			// listed here get an empty sprite name.
			switch ((CargoType)(1 << index))
			{
				case CargoType.Green:
					spriteName = "trainHook_bubbles";
					break;
				case CargoType.Red:
					spriteName = "trainFarmer_bubbles";
					break;
				case CargoType.Yellow:
					spriteName = "trainForklift_bubbles";
					break;
			}

			m_spriteIndicator.spriteName = spriteName;
		}
	}


	void SetVisual(int index)
	{
		SetIndicator(index);
		SetMaterial(index);
	}
	
	void SetMaterial(int index)
	{
		if (m_pulse != null)
		{
			Color color = CargoFactory.Instance.GetColor(index);

			ParticleSystem ps = m_pulse.GetComponentInChildren<ParticleSystem>();
			if (ps)
			{
				ps.startColor = color;
				ps.Play();
			}

			MeshRenderer mr   = m_pulse.GetComponent<MeshRenderer>();
			// Reading material gives this renderer its own material instance, so the tint does not
			// spread to other lots that share the material.
			mr.material.color = color;
		}
	}
}
