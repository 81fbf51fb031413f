/// <summary>
/// What a promo code gives; the names are the Promos XML "type" attribute.
/// </summary>
public enum PromoType
{
	Studs,
	Parts,
	Vehicle,
	Building,
	Minifig,
	Prop,
	Special,
	Multiplier,
	SpecialBuilding,
	Hide,
}
