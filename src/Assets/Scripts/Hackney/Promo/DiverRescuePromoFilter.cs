/*
 * Enables the image post-effect once at start when the scene's diver rescue controller reports the
 * given special promo as active for its job type.
 */
#pragma warning disable 0168
using UnityEngine;

public class DiverRescuePromoFilter : MonoBehaviour
{
	public PromoSpecial promo;
	public UnitySampleAssets.ImageEffects.PostEffectsBase effect;
	
	DiverRescueGameController m_controller;

	void Awake ()
	{
		m_controller = FindObjectOfType(typeof(DiverRescueGameController)) as DiverRescueGameController;
	}

	void Start ()
	{
		if (PromoController.Instance.IsSpecialPromoActive(promo, m_controller.type))
		{
			effect.enabled = true;
		}
	}
}
