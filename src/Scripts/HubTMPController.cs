/*
 * Shows a full-screen list of mini-games and loads the chosen scene asynchronously, keeping this
 * object alive across the load. OnGUI starts LoadMiniGame when the grid selection changes; once
 * that finishes, a Back button runs LoadMainMenu, which reloads the hub scene and then destroys
 * this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HubTMPController : MonoBehaviour {
	bool _loadStarted = false;
	bool _loadComplete = false;
	float _offset = 40;
	
	/// <summary>
	/// Both start at -1, matching an unselected grid, so no load begins until the first click.
	/// </summary>
	int _gridIndex = -1;
	int _oldIndex = -1;
	
	private string[] _levelLabels = new string []
	{
		"Airplane Landing",
		"Police Chase",
		"Chopper Rescue",
		"Emergency Call",
		"Fire Fighter",
		"Racer",
		"Thief Raid"
	};
	
	/// <summary>
	/// Scene names indexed in step with _levelLabels, so both arrays must keep the same order and
	/// length.
	/// </summary>
	private string[] _levelNames = new string []
	{
		"Airplane_4_Events_022_M",
		"Chase_01_M",
		"CGR_01",
		"Emergency_01",
		"Firefighter_01_M",
		"Track_03_road_Mobile",
		"Thief_Raid_Flag_Easy"
	};

	void Start ()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void OnGUI()
	{
		if ( !_loadStarted )
		{
			_gridIndex = GUI.SelectionGrid( new Rect( _offset, _offset, Screen.width-(_offset*2), Screen.height-(_offset*2)), _gridIndex, _levelLabels, 1 );
			if( _oldIndex != _gridIndex )
			{
				StartCoroutine(LoadMiniGame(_gridIndex));
			}
			
			_oldIndex = _gridIndex;
		}
		else
		{
			if (_loadComplete)
			{
				if ( GUI.Button( new Rect(10, 20, 100, 20), "Back" ) )
				{
					StartCoroutine( LoadMainMenu() );
				}
			}
		}
	}
	
	
	IEnumerator LoadMainMenu()
	{
		// Cleared first so the Back button vanishes on the next GUI pass and cannot start a second
		// load.
		_loadComplete = false;
		AsyncOperation loading = Application.LoadLevelAsync("HubTMP");
		yield return loading;
		while(!loading.isDone)
			yield return 0;
		Destroy(gameObject);
	}
	
	IEnumerator LoadMiniGame( int levelIndex )
	{
		_loadStarted = true;
		gameObject.GetComponent<Camera>().enabled = false;
		AsyncOperation loading = Application.LoadLevelAsync( _levelNames[ levelIndex ] );
		yield return loading;
		while(!loading.isDone)
			yield return 0;
		_loadComplete = true;
	} 
}
