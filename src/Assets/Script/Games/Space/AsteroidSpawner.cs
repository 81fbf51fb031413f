using UnityEngine;

// Written for the build: the space minigame's asteroids, set loose in the player's view when the intro ends (SpaceGameController calls Active).
public class AsteroidSpawner : MonoBehaviour {

	public GameObject[] asteroidsList;
	public int numAsteroids = 6;
	
	private float m_scaleFactor = 0.9f;
	
	public void Active()
	{
		Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0,0, Camera.main.transform.position.z * m_scaleFactor));
		Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, Camera.main.transform.position.z * m_scaleFactor));
		
		for(int i = 0; i < numAsteroids; i++)
		{
			GameObject asteroid = Instantiate(asteroidsList[i % asteroidsList.Length]) as GameObject;
			asteroid.transform.parent = transform;
			asteroid.transform.localPosition = new Vector3(Random.Range(bottomLeft.x, topRight.x), Random.Range(bottomLeft.y, topRight.y), 0);
		}
	}
}
