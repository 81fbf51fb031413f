/// <summary>
/// The sounds of the police chase and emergency call games, the payload of their "Audio" event (with a string id).
/// </summary>
public enum AudioPoliceEmergnecy
{
	HittingCar,
	HittingSidewalk,
	Boost,
	Stud,
}
