/// <summary>
/// The special promos: camera filters that the minigames' promo filters switch on; the names are the Promos XML "value".
/// </summary>
public enum PromoSpecial
{
	MotionBlur,
	ColorCorrection,
	Noise,
	EdgeDetect,
}
