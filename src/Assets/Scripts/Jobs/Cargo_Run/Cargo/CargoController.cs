/*
 * Tracks cargo lots per transport type and pairs one selected Truck lot with one selected Trailer
 * lot. Lots are registered with Push and withdrawn with Pop. Lots whose transport value is 1 are
 * also kept in an open pool that GetAvailableCargotTrain and PushBack draw from and refill. A
 * "Selected" message runs OnSelect, which rejects pairs of different type or equal IsEmpty state.
 * A matching pair is sent as a CargoLoading to the crane, forklift or farmer handler, and counted
 * in m_transport until a "CompleteTransport" message arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// LoadingCargo casts CargoType.ToIndex() straight to this enum, so Crane, Forklift and Farmer must
/// keep the order of Green (0), Yellow (1) and Red (2).
/// </summary>
public enum CargoLoadingType
{
	Crane,
	Forklift,	
	Farmer,	
	
	// must stay at the bottom
	Length
}

/// <summary>
/// One loading job: load is the empty lot that receives cargo and unload is the full lot it comes
/// from, as LoadingCargo assigns them.
/// </summary>
public class CargoLoading
{
	public CargoLoadingType	type;
	public CargoLot 		load;
	public CargoLot 		unload;

	public CargoLoading() {}
	
	public CargoLoading(CargoLot load, CargoLot unload)
	{
		this.load = load;
		this.unload = unload;
	}
}

public class CargoController : SingletonBehaviour<CargoController>
{
	/// <summary>
	/// Currently selected Trailer lot; OnSelect stores Trailer selections here and Truck selections
	/// in m_truckLot.
	/// </summary>
	private CargoLot							m_trainLot;
	private CargoLot							m_truckLot;
	/// <summary>
	/// Number of loadings broadcast by LoadingCargo that have not yet been answered by
	/// "CompleteTransport".
	/// </summary>
	private int									m_transport			= 0;
	/// <summary>
	/// One list per CargoTransportType value, indexed by (int)transport; lots are identified by id,
	/// not by reference.
	/// </summary>
	private List<List<CargoLot>>				m_available			= new List<List<CargoLot>>();
	/// <summary>
	/// Lots with transport value 1 that have not been handed out by GetAvailableCargotTrain or
	/// withdrawn by Pop.
	/// </summary>
	private List<CargoLot>						m_open				= new List<CargoLot>();
	
	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		
		Messenger<CargoLot>.AddListener("Selected", OnSelect);
		Messenger<bool>.AddListener("ResetSelection", OnResetSelection);
		Messenger.AddListener("CompleteTransport", OnCompleteTransport);
		
		// Indexing by (int)transport relies on the enum values running from 0 upward without gaps,
		// one list per value.
		for (int i = 0; i < Enum.GetValues(typeof(CargoTransportType)).Length; i++)
		{
			m_available.Add(new List<CargoLot>());
		}
	}
	
	protected override void OnDestroy()
	{
		Messenger<CargoLot>.RemoveListener("Selected", OnSelect);
		Messenger<bool>.RemoveListener("ResetSelection", OnResetSelection);
		Messenger.RemoveListener("CompleteTransport", OnCompleteTransport);
		
		base.OnDestroy();
	}
	
	public int CargoAvailable { get { return m_open.Count; } }
	
	/// <summary>
	/// Membership is tested by id, so a different CargoLot object with the same id counts as
	/// available.
	/// </summary>
	public bool IsAvailable(CargoLot cargoLot)
	{
		foreach (CargoLot lot in m_available[(int)cargoLot.transport])
		{
			if (cargoLot.id == lot.id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A lot whose id is already registered for its transport is ignored, so repeated pushes add
	/// nothing.
	/// </summary>
	public void Push(CargoLot cargoLot)
	{
		int transport = (int)cargoLot.transport;
		foreach (CargoLot lot in m_available[transport])
		{
			if (cargoLot.id == lot.id)
			{
				return;
			}
		}
		if (transport == 1)
		{
			m_open.Add(cargoLot);
		}
		m_available[transport].Add(cargoLot);
	}
	
	/// <summary>
	/// Only the first entry with a matching id is removed, and for transport 1 it is also dropped
	/// from the open pool.
	/// </summary>
	public void Pop(CargoLot cargoLot)
	{
		int transport = (int)cargoLot.transport;
		for (int i = 0; i < m_available[transport].Count; i++)
		{
			if (m_available[transport][i].id == cargoLot.id)
			{
				m_available[transport].RemoveAt(i);
				
				if (transport == 1)
				{
					if (PopAvailableCargo(cargoLot))
					{
						return;
					}
				}
				return;
			}
		}
	}
	
	/// <summary>
	/// Returns the lot to the open pool only if it is still registered under transport 1. It
	/// returns true whether the lot was added or was already open, and false if the lot is not
	/// registered.
	/// </summary>
	public bool PushBack(CargoLot lot)
	{
		for (int i = 0; i < m_available[1].Count; i++)
		{
			if (lot.id == m_available[1][i].id)
			{
				for (int j = 0; j < m_open.Count; j++)
				{
					if (m_open[j].id == lot.id)
					{
						return true;
					}
				}
				m_open.Add(lot);
				return true;
			}
		}
		return false;
	}
	
	public bool PopAvailableCargo(CargoLot lot)
	{
		for (int i = 0; i < m_open.Count; i++)
		{
			if (m_open[i].id == lot.id)
			{
				m_open.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Shuffle reorders m_open in place, then the first lot of the requested type is removed and
	/// returned; null when no open lot has that type.
	/// </summary>
	public CargoLot GetAvailableCargotTrain(CargoLot lot)
	{
		CargoLot result = null;
		m_open.Shuffle();
		for (int i = 0; i < m_open.Count; i++)
		{
			if (m_open[i].type == lot.type)
			{
				result = m_open[i];
				m_open.RemoveAt(i);
				return result;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Only the transport-1 list and the open pool are cleared; other transport lists and the
	/// current selections are kept.
	/// </summary>
	public void Reset()
	{
		m_transport	= 0;
		
		m_available[1].Clear();
		m_open.Clear();
	}

	public int AvailableLot { get { return m_available[1].Count; } }
	public bool TransportIsComplete { get { return m_transport == 0; } }
	public List<CargoLot> GetAvailableCargo(CargoTransportType type) { return m_available[(int)type]; }

	/// <summary>
	/// Example: with a full Green lot already in m_trainLot, tapping an empty Green truck lot
	/// passes the check. A full Green or an empty Red truck lot broadcasts "MissMatch" and
	/// "ResetSelection", which this controller also listens to. Other transport values skip the
	/// switch and go straight to CheckMatch.
	/// </summary>
	public void OnSelect(CargoLot cargo)
	{
		switch (cargo.transport)
		{
		case CargoTransportType.Truck:
			if (IsAvailable(cargo))
			{
				if (m_trainLot != null)
				{
					if (cargo.IsEmpty == m_trainLot.IsEmpty || m_trainLot.type != cargo.type)
					{
						Messenger.Broadcast("MissMatch");
						Messenger<bool>.Broadcast("ResetSelection", true);
						return;
					}
				}
				if (m_truckLot != null)
				{
					OnUnselectLot(m_truckLot);
				}
				m_truckLot = cargo;
				OnSelectLot(m_truckLot);
			}
			break;
		case CargoTransportType.Trailer:
			if (IsAvailable(cargo))
			{
				if (m_truckLot != null)
				{
					if (cargo.IsEmpty == m_truckLot.IsEmpty || m_truckLot.type != cargo.type)
					{
						Messenger.Broadcast("MissMatch");
						Messenger<bool>.Broadcast("ResetSelection", true);
						return;
					}
				}
				if (m_trainLot != null)
				{
					OnUnselectLot(m_trainLot);
				}
				m_trainLot = cargo;
				OnSelectLot(m_trainLot);
			}
			break;	
		}
		CheckMatch();
	}
	
	private void OnSelectLot(CargoLot lot)
	{
		lot.OnSelectLot();
		lot.ShowIndicator(true);
		Messenger<CargoLot>.Broadcast("LotSelected", lot);
		
		// Selecting a lot on a truck stops that truck's cargo switch timer; OnUnselectLot restarts
		// it.
		CargoTruck truck = lot.GetComponentInParent<CargoTruck>();
		if (truck != null)
		{
			truck.switchCargo.Timer(SwitchCargo.TimerState.StopTimer);
		}
	}
	
	private void OnUnselectLot(CargoLot lot)
	{
		lot.OnUnselectLot(true);
		lot.ShowIndicator(false);
		CargoTruck truck = lot.GetComponentInParent<CargoTruck>();
		if (truck != null)
		{
			truck.switchCargo.Timer(SwitchCargo.TimerState.StartTimer);
		}
	}
	
	/// <summary>
	/// After a match the inner reset has already nulled both lots, so the second call does nothing.
	/// When the types differ, the pair is cleared and the lots are told to broadcast their
	/// unselection.
	/// </summary>
	private void CheckMatch()
	{
		if (m_truckLot != null && m_trainLot != null)
		{
			if (m_truckLot.type == m_trainLot.type)
			{
				Messenger.Broadcast("Match");
				LoadingCargo();
				m_trainLot.Success();
				Pop(m_truckLot);
				Pop(m_trainLot);
				OnResetSelection(false);
			}
			OnResetSelection(true);
		}
	}
	
	/// <summary>
	/// The truck's switch timer is stopped and locked so the truck keeps its cargo during the
	/// transfer.
	/// </summary>
	private void LoadingCargo()
	{
		CargoTruck truck = m_truckLot.GetComponentInParent<CargoTruck>();
		
		if (truck != null)
		{
			truck.switchCargo.Timer(SwitchCargo.TimerState.StopTimer);
			truck.switchCargo.LockTimer(true);
		}
		
		CargoLoading loading = new CargoLoading();
		// Example: empty truck lot with full trailer lot gives load = truck lot and unload =
		// trailer lot.
		loading.load = m_truckLot.IsEmpty ? m_truckLot : m_trainLot;
		loading.unload = m_truckLot.IsEmpty == false ? m_truckLot : m_trainLot;
		
		// A Yellow unload lot gives index 1 and so a Forklift job. An unknown type gives -1,
		// matches no case and broadcasts nothing, yet m_transport is still incremented.
		CargoLoadingType type = (CargoLoadingType)loading.unload.type.ToIndex();
		switch (type)
		{
		case CargoLoadingType.Crane:
			Messenger<CargoLoading>.Broadcast("Crane_Transport", loading);
			break;
		case CargoLoadingType.Forklift:
			Messenger<CargoLoading>.Broadcast("Forklift_Transport", loading);
			break;
		case CargoLoadingType.Farmer:
			Messenger<CargoLoading>.Broadcast("Farmer_Transport", loading);
			break;
		}
		m_transport++;
	}
	
	private void OnCompleteTransport()
	{
		m_transport--;
		Messenger.Broadcast("CompleteCargo");
	}
	
	/// <summary>
	/// The broadcast flag is passed on to each lot's OnUnselectLot. Only the truck lot's parent
	/// truck gets its switch timer restarted.
	/// </summary>
	private void OnResetSelection(bool broadcast)
	{
		if (m_truckLot != null)
		{
			m_truckLot.ShowIndicator(false);
			m_truckLot.OnUnselectLot(broadcast);
			CargoTruck truck = m_truckLot.GetComponentInParent<CargoTruck>();
			if (truck != null)
			{
				truck.switchCargo.Timer(SwitchCargo.TimerState.StartTimer);
			}
		}
		
		if (m_trainLot != null)
		{
			m_trainLot.ShowIndicator(false);
			m_trainLot.OnUnselectLot(broadcast);
		}
		
		m_truckLot = null;
		m_trainLot = null;	
	}
}

public static class CargoTypeExtensions
{
	/// <summary>
	/// Maps Green, Yellow and Red to 0, 1 and 2; any other value gives -1.
	/// </summary>
	public static int ToIndex(this CargoType type)
	{
		switch (type)
		{
		case CargoType.Green:
			return 0;
		case CargoType.Yellow:
			return 1;
		case CargoType.Red:
			return 2;
		}
		
		return -1;
	}
}
