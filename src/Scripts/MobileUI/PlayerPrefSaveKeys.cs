/// <summary>
/// PlayerPrefs keys; the name is the key.
/// </summary>
public enum PlayerPrefSaveKeys
{
	ACCELEROMETER_AIRPLANE,
	ACCELEROMETER_EMERGENCY,
	ACCELEROMETER_ARCTIC,
	ACCELEROMETER_POLICE,
	ACCELEROMETER_SWAMP,
}
