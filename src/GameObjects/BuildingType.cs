/// <summary>
/// The buildings a lot can hold; each value indexes BuildingController's prefab arrays and the missions' counts,
/// and each name is the one the XML data (BuildingsCost, Missions, LiteVersionContent, Promos) gives.
/// TvStudio is 19 (TutorialController writes buildings[19] for its TvStudio mission).
/// INVALID (the empty lot) comes last so that it is a valid index too; None is the same value.
/// </summary>
public enum BuildingType
{
	PoliceStation,
	FireStation,
	PizzaShop,
	Museum,
	BikeShop,
	Hospital,
	Hotel,
	School,
	Cinema,
	ServiceStation,
	TownHall,
	FlowerShop,
	Bakery,
	Bank,
	Library,
	Supermarket,
	Apartment,
	Cafe,
	PetShop,
	TvStudio,
	Construction,
	INVALID,
	None = INVALID,
}
