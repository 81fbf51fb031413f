/*
 * Singleton that places random city event prefabs at registered spawn points. Awake groups
 * prefabsEvent by CityEventType and counts Neighborhood objects. Start waits frame by frame until
 * UnRegisterNeighborhood has been called that many times, then DispatchAll places events[i] events
 * of each type. Each Dispatch moves one spawn from open to close, instantiates a random prefab of
 * that type there, and locks the spawn's roads with the event's flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CityEventController : SingletonBehaviour<CityEventController> {

	public GameObject [] prefabsEvent;

	public bool		useLightProbes				= false;

	int				m_waitToDispatch			= 0;
	bool			m_cityEventDistached		= false;

	[HideInInspector]
	/// <summary>
	/// How many of each event type should be available? This should be shorter
	///  than the number referenced in the CityTracker.
	/// </summary>
	public int [] events = new int[System.Enum.GetValues(typeof(CityEventType)).Length];


	/// <summary>
	/// Indexed by (int)CityEventType, so the enum values must run from 0 to count - 1.
	/// </summary>
	List<List<GameObject>>		prefabs = new List<List<GameObject>>();

	List<CityEventSpawn>		open = new List<CityEventSpawn>();
	List<CityEventSpawn>		close = new List<CityEventSpawn>();

	/// <summary>
	/// True once the counter reaches zero, which can be a frame before the Start coroutine resumes
	/// and calls DispatchAll.
	/// </summary>
	public bool AreAllDispatch {
		get { return m_cityEventDistached; }
	}

	protected override void OnSingletonAwake() {
		base.OnSingletonAwake();
		
		for (int k = 0; k < System.Enum.GetValues(typeof(CityEventType)).Length; k++) {
			prefabs.Add(new List<GameObject>());

			for (int prefabs_index = 0; prefabs_index < prefabsEvent.Length; prefabs_index++) {
				if ((int) prefabsEvent[prefabs_index].GetComponent<CityEvent>().cityEventType == k) {
					prefabs[k].Add( prefabsEvent[prefabs_index] );
				}
			}
		}

		int the_number_of_neighbothoods = ((Neighborhood[])FindObjectsOfType(typeof(Neighborhood))).Length;
		// With no Neighborhood the counter starts at 0, so Start dispatches at once and
		// AreAllDispatch is never set here.
		m_waitToDispatch = the_number_of_neighbothoods;
	}
	
	System.Collections.IEnumerator Start() {
		while (m_waitToDispatch > 0)
			yield return 0;
		
		DispatchAll();
    }

	public void AddSpawns(CityEventSpawn[] spawns) {
		foreach (CityEventSpawn spawn in spawns) {
			AddSpawn(spawn);
		}
    }

	public void AddSpawn(CityEventSpawn spawn) {
		// Registering a spawn that is still in open has no effect.
		if (!open.Contains(spawn))
			open.Add(spawn);

    }
	
	public void DispatchAll() {
		int categories = System.Enum.GetValues(typeof(CityEventType)).Length;

        // Goes from the last type to the first, so later-numbered types take spawns first and
        // earlier types are placed away from them.
        for (int i = categories - 1; i >= 0; i--) {
            int limit = events[i];
            for (int j = 0; j < limit; j++) {				
                Dispatch((CityEventType)i);
            }
        }
    }

	public bool Dispatch( CityEventType type ){
		List<CityEventSpawn> candidates = new List<CityEventSpawn> ();
		
		// 選択肢を作り上げる
		for( int i = 0 ; i < open.Count ; ++i ){
            if (open[i] != null && open[i].availableEvent == type)
                candidates.Add (open [i]);
        }
		
		if ( candidates.Count <= 0 )
			return false;
		
		candidates.Shuffle<CityEventSpawn>();

        float distance = 0;
        CityEventSpawn chosen = candidates[0];

        foreach (CityEventSpawn candidate in candidates)
        {
            float r = 0;
            for (int j = 0; j < close.Count; j++)
            {
                r += Vector3.Distance( candidate.transform.position, close[j].transform.position);
            }
            // Picks the candidate with the largest summed distance to closed spawns; e.g. sums of
            // 10 and 30 choose the second. Strict > keeps the first candidate after Shuffle on
            // ties, including when close is empty and every sum is 0.
            if (r > distance)
            {
                distance = r;
                chosen = candidate;
            }            
        }
		
		open.Remove (chosen);
		close.Add (chosen);
		
		// The spawn is already closed at this point, so a type with no prefabs still uses up a
		// spawn.
		if ( prefabs[(int)type].Count <= 0 )
			return false;
		
		int index = UnityEngine.Random.Range( 0, prefabs[(int)type].Count );
		GameObject obj = Instantiate( prefabs[(int)type][index], chosen.transform.position, chosen.transform.rotation ) as GameObject;
		
		if ( obj == null )
			return false;

        if (useLightProbes) {
            MeshRenderer[] meshRenderers = obj.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < meshRenderers.Length; i++) {
                meshRenderers[i].useLightProbes = useLightProbes;
            }

            SkinnedMeshRenderer[] skinnedMeshRenderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < skinnedMeshRenderers.Length; i++) {
                skinnedMeshRenderers[i].useLightProbes = useLightProbes;
            }
        }

        CityEvent ev = obj.GetComponent<CityEvent>();
		// Each listed road needs a Road component, and the instantiated prefab needs a CityEvent
		// component.
		for( int i = 0 ; i < chosen.shutdownRoads.Length ; ++i ){
			if ( chosen.shutdownRoads[i] != null ){
				Road road = chosen.shutdownRoads[i].GetComponent<Road>();
				road.SetTrafficEnabled( ev.traffic_A, ev.traffic_B, false, false );
				road.SetPedestriansEnabled( ev.pedestrians_A, ev.pedestrians_B, false, false );
				road.SetLocked( true );
			}
		}

		return true;
	}
	
	public void UnRegisterNeighborhood(){
		m_waitToDispatch--;
		
		if (m_waitToDispatch == 0){
			m_cityEventDistached = true;
		}
	}
}
