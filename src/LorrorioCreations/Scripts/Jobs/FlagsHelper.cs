using System;

namespace Lorrorio.Core
{
	/// <summary>
	/// Tests of [Flags] enums: IsSet tells whether any bit of flag is set in flags.
	/// </summary>
	public static class FlagsHelper
	{
		public static bool IsSet<T>(T flags, T flag) where T : struct, IConvertible
		{
			return (Convert.ToInt64(flags) & Convert.ToInt64(flag)) != 0;
		}
	}
}
