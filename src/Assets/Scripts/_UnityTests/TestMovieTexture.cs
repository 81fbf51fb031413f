/*
 * After waiting delay seconds, puts the movie texture on this renderer's material and plays it on
 * a loop.
 */
using UnityEngine;
using System.Collections;

public class TestMovieTexture : MonoBehaviour 
{
	public MovieTexture movTexture;
	public float delay = 0f;
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(delay);
		
		renderer.material.mainTexture = movTexture;
		
		movTexture.loop = true;
		movTexture.Play();
		
	}

}
