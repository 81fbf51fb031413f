public interface ITweenObstacle
{
	void Begin(ObstacleNode[] nodes, TweenAnimationType animationType);
}
