/*
 * Base class that obstacle bridges derive from to supply their tween obstacle component and their
 * ObstacleNode list.
 */
using UnityEngine;

public abstract class AbstractObstacleBridge : MonoBehaviour
{
    public abstract ITweenObstacle GetObstacleComponent(Collider playerCollider);

    public abstract ITweenObstacle AddObstacleComponent(GameObject player);

    public abstract ObstacleNode[] GetNodes();
}
