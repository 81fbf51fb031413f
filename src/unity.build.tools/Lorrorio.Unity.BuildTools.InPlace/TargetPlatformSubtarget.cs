namespace Lorrorio.Core
{
	/// <summary>The texture format variant of a platform build.</summary>
	public enum TargetPlatformSubtarget
	{
		None,
		ATC,
		DXT,
		ETC,
		PVRTC,
	}
}
