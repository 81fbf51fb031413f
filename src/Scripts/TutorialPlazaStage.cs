/// <summary>
/// The stages of the plaza (minifig showroom) tutorial, in order.
/// </summary>
public enum TutorialPlazaStage
{
	Intro,
	HeadAccessory,
	Head,
	Body,
	Legs,
	Valid,
	Completed,
}
