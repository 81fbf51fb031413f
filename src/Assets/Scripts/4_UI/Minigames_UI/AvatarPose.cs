/// <summary>
/// The poses of the tutorial avatar.
/// </summary>
public enum AvatarPose
{
	None,
	Hey,
	GoodJob,
	Sorry,
}
