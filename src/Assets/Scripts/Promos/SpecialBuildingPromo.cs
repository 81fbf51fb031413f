/*
 * Shows a scene object once its promo code is unlocked. If the promo is also active, the flag is
 * cleared and saved before the camera work, so the 2-second focus on this object happens only
 * once. The main camera is sent "Focus" with this transform and then "OnUnfocus".
 */
using UnityEngine;
using System.Collections;

public class SpecialBuildingPromo : MonoBehaviour
{
    
    public GameObject obj;
    public string promoCode = "MELTING";
    
    IEnumerator Start()
    {
        if( SingletonBehaviour<PromoController>.Instance.GetPromoUnlocked(promoCode) ){
            obj.SetActive(true);
            if( SingletonBehaviour<PromoController>.Instance.GetPromoActive(promoCode) )
            {
                SingletonBehaviour<PromoController>.Instance.SetPromoActive(promoCode, false);
                SingletonBehaviour<User>.Instance.Save();
                Camera.main.SendMessage( "Focus" , transform );
                yield return new WaitForSeconds(2.0f);
                Camera.main.SendMessage("OnUnfocus");                
            }
        }
    
        yield return 0;
    }
}
