namespace Lorrorio.Core
{
	/// <summary>The platform a build targets.</summary>
	public enum TargetPlatform
	{
		None,
		Android,
		iOS,
		WebPlayer,
	}
}
