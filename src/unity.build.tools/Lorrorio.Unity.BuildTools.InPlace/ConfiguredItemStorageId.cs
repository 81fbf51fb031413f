namespace Lorrorio.Core
{
	/// <summary>Where a configured item's content is stored in a build.</summary>
	public enum ConfiguredItemStorageId
	{
		BuildCache,
		StreamingAssets,
		Resources,
	}
}
