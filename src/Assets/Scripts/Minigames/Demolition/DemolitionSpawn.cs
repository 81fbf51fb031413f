using UnityEngine;

public class DemolitionSpawn : MonoBehaviour
{
	public GameObject intact;
	public GameObject debrisPrefab;
	public GameObject perfectDebrisPrefab;
	
	public void DestroyBuildingPart( bool perfect )
	{
		GameObject prefab = ( perfect ) ? perfectDebrisPrefab : debrisPrefab;
		if ( prefab != null )
		{
			Instantiate( prefab, transform.position, transform.rotation );
		}
		
		intact.SetActive( false );
	}
}
