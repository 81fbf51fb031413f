/*
 * Ties a job type to a building. It names the building's child item lots and registers its lot
 * with the global job dispatcher, removing it again when destroyed.
 */
using UnityEngine;

public class BuildingJob : MonoBehaviour {
	public JobType job;
	
	
	// Lot this job is associated with
	private BuildingLot m_lot = null;
	
	private void Awake () {
		ItemLot[] lots = gameObject.GetComponentsInChildren<ItemLot>();
		for (int i = 0; i < lots.Length; ++i) {
			// Ids run L1, L2 and so on, in GetComponentsInChildren order.
			lots[i].id = "L"+(i+1);
		}
	}
	
	public void DispatchJob (BuildingLot lot)
	{
		if (job != JobType.NONE && lot != null) {
			// The lot is kept only when dispatch succeeds, so OnDestroy removes only registered
			// lots.
			if (JobDispatcher.GlobalDispatch(job, lot))
				m_lot = lot;
		}
	}
	
	private void OnDestroy () {
		if (m_lot != null) {
			JobDispatcher.GlobalRemove(m_lot);
		}
	}
}
