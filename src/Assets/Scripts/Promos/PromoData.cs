/// <summary>
/// Cached state for one promo code: its type, a numeric value, a text payload, and unlocked and
/// active flags; each constructor leaves the fields it does not take at their defaults.
/// </summary>
public class PromoData
{
	public PromoType type;
	public int value;
	public string data;
	public bool unlocked;
	public bool active;

	public PromoData( PromoType type, int value, string data )
	{
		this.type = type;
		this.value = value;
		this.data = data;
	}

	public PromoData( PromoType type, int value )
	{
		this.type = type;
		this.value = value;
	}

	public PromoData( PromoType type, string data )
	{
		this.type = type;
		this.data = data;
	}
}
