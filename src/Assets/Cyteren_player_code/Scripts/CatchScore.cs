/*
 * When caught, adds the object's remaining dropper studs to the StudCounter and a fixed "Catch"
 * score to Scoring, then removes this component.
 */
using UnityEngine;

public class CatchScore : MonoBehaviour
{
    Scoring m_scoring;
    StudCounter m_studCounter;
    public int catchScore = 750;
	
	void Awake()
    {
        m_scoring = FindObjectOfType(typeof(Scoring)) as Scoring;
        m_studCounter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
    }
	
	void OnCatch()
    {
        if (m_studCounter)
        {
			m_studCounter.AddStuds(GetComponent<ObjectDropper>().DropperLeft);
        }

        if (m_scoring)
        {
            m_scoring.AddScore("Catch", catchScore);
            // Removes only this component, not the game object, and only when a Scoring was found,
            // which stops any further catch awards.
            Destroy(this);
        }
    }
}
