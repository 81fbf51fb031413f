/*
 * Listens for "TurnEngineParticles" and drives two engine particle systems. It caps their count by
 * 1 - diff and plays the left or right system depending on how diff compares with lastTurn.
 */
using UnityEngine;

public class BoatParticles : MonoBehaviour {

	
	public ParticleSystem particlesLeft;
	public ParticleSystem particlesRight;
	public int maxParticles;
	
	void Start()
	{
		Messenger<float, float, float>.AddListener("TurnEngineParticles", OnTurn);
	}
	
	void OnTurn(float diff, float currentTurn, float lastTurn)
	{
		// With maxParticles 50, a diff of 0.31 gives 34.5, which Ceiling raises to 35.
		float maxF = (float)(maxParticles) * (1f - diff);
		particlesLeft.maxParticles = (int)System.Math.Ceiling(maxF);
		particlesRight.maxParticles = (int)System.Math.Ceiling(maxF);
		
		if(diff < lastTurn ){
			particlesLeft.Play();
			particlesRight.Stop();
			
		}else if(diff > lastTurn){
			particlesLeft.Stop();
			particlesRight.Play();
			
		}else if(lastTurn == currentTurn){
			particlesLeft.Stop();
			particlesRight.Stop();
		}
		
		
		
		
	}
	
}
