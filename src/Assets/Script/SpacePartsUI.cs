using UnityEngine;

public class SpacePartsUI : MonoBehaviour {
	
	UILabel m_label;
	SpacePartController m_controller;
	
	// Use this for initialization
	void Start () {
		m_label = GetComponent<UILabel>();
		m_controller = FindObjectOfType(typeof(SpacePartController)) as SpacePartController;
		
	}
	
	// Update is called once per frame
	void Update () {
 
		// Shows collected over total, such as "3/5", rebuilt every frame.
		m_label.text = m_controller.Parts.ToString() + "/" + m_controller.numParts.ToString();
	}
}
