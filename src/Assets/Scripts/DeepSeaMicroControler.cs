using UnityEngine;

public class DeepSeaMicroControler : MonoBehaviour 
{
	/// <summary>
	/// Unity may construct components more than once, so this must not touch the Unity API.
	/// </summary>
	public DeepSeaMicroControler()
	{

	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
