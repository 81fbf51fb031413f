/*
 * Declares an empty Unity component that has no fields and no behaviour.
 */
using UnityEngine;

public class AgentSpawnTutorial : MonoBehaviour
{	

}
