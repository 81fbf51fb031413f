/*
 * Toggles between accelerometer and touch control on click, broadcasts the new state and saves it
 * as a per-job-type player preference. Awake finds the MinigameController whose type picks the
 * save key, and Start announces the initial state to any tutorial view.
 */
using UnityEngine;

public enum ControlState
{
  Accelerometer,
  TouchControl
}

public class ControlSettings : MonoBehaviour
{
  public ControlState _controls = ControlState.Accelerometer;

  /// <summary>
  /// Set by OnClick to true only when the new mode is accelerometer; it is what gets saved, as 1 or
  /// 0.
  /// </summary>
  private bool _accelerometerState;
  private MinigameController m_gameController;


  void Awake()
  {

    m_gameController = FindObjectOfType(typeof(MinigameController)) as MinigameController;
  }

  // Use this for initialization
  void Start()
  {

    Messenger<ControlState>.Broadcast("UpdateTutorialView", _controls, MessengerMode.DONT_REQUIRE_LISTENER);
  }

  void ChangeControlState()
  {
    _controls = _accelerometerState ? ControlState.TouchControl : ControlState.Accelerometer;
  }

  void OnClick()
  {
    if (_controls == ControlState.Accelerometer)
    {
      _controls = ControlState.TouchControl;
      _accelerometerState = false;
    }
    else
    {
      _controls = ControlState.Accelerometer;
      _accelerometerState = true;
    }
    Messenger<ControlState>.Broadcast("UpdateTutorialView", _controls);

    // Job types with no key give an empty string, which skips the save, while both broadcasts
    // still go out.
    string saveKey = GetPrefFromJobType(m_gameController.type);

    if (saveKey != string.Empty)
    {
      PlayerPrefs.SetInt(saveKey, _accelerometerState ? 1 : 0);
    }
    Messenger.Broadcast("ApplyControlChanges");
  }

  /// <summary>
  /// Maps five job types to the name of their save key via ToString; any other type returns an
  /// empty string.
  /// </summary>
  string GetPrefFromJobType(JobType type)
  {
    switch (type)
    {
      case JobType.Airport:
        return (PlayerPrefSaveKeys.ACCELEROMETER_AIRPLANE).ToString();
      case JobType.Emergency:
        return (PlayerPrefSaveKeys.ACCELEROMETER_EMERGENCY).ToString();
      case JobType.Arctic:
        return (PlayerPrefSaveKeys.ACCELEROMETER_ARCTIC).ToString();
      case JobType.Police:
        return (PlayerPrefSaveKeys.ACCELEROMETER_POLICE).ToString();
      case JobType.Swamp:
        return (PlayerPrefSaveKeys.ACCELEROMETER_SWAMP).ToString();
      default:
        return string.Empty;
    }
  }

}
