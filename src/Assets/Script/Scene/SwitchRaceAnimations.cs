/*
 * On every enable, hides both animation objects and shows one at random: the bike if the roll
 * exceeds 0.5, otherwise the car.
 */
using UnityEngine;

public class SwitchRaceAnimations : MonoBehaviour {
	
	public GameObject bikeAnimation;
	public GameObject carAnimation;

	void OnEnable (){
		bikeAnimation.SetActive( false );
		carAnimation.SetActive( false );

		float flip = Random.Range (0.0f, 1.0f);
		
		if (flip > 0.5f) {
			bikeAnimation.SetActive( true );
		}else{
			carAnimation.SetActive( true );
		}		
	}
}
