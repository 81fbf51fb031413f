namespace Lorrorio.Core
{
	/// <summary>The parts of the application that are built, versioned and pushed on their own.</summary>
	public enum ConfiguredItem
	{
		none,
		app,
		configuration,
		data,
	}
}
