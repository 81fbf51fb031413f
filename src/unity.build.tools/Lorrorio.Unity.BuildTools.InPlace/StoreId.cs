namespace Lorrorio.Core
{
	/// <summary>The store an application build is made for.</summary>
	public enum StoreId
	{
		None,
		AppleAppStore,
		GooglePlay,
		Amazon,
	}
}
