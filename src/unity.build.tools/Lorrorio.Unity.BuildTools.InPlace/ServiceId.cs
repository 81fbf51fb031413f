namespace Lorrorio.Core
{
	/// <summary>The services a configuration names.</summary>
	public enum ServiceId
	{
		AmazonS3Pull,
		LorrorioGameGateway,
		LorrorioGameKillswitch,
		SVN,
	}
}
