/*
 * Enables the colour correction and noise effects when PromoController reports the promo as active
 * for the swamp controller's job type. Awake finds that controller before Start reads its type.
 */
using UnityEngine;

public class SwapCameraFilter : MonoBehaviour {

	public PromoSpecial promo;
	public ColorCorrectionEffect colorEffect;
	public NoiseEffect noiseEffect;
	
	private SwampGameController m_controller;
	
	void Awake()
	{
		m_controller = FindObjectOfType(typeof(SwampGameController)) as SwampGameController;
	}
	void Start () {
		
		if(PromoController.Instance.IsSpecialPromoActive(promo, m_controller.type))
		{
			colorEffect.enabled = true;	
			noiseEffect.enabled = true;	
		}
	}
}
