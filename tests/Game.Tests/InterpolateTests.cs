using System;
using Lorrorio.Core;
using Xunit;

public class InterpolateTests
{
	[Fact]
	public void EveryEaseStartsAtStartAndEndsAtStartPlusChange()
	{
		foreach (Interpolate.EaseType type in Enum.GetValues(typeof(Interpolate.EaseType)))
		{
			Interpolate.Function ease = Interpolate.Ease(type);
			Assert.Equal(2f, ease(2f, 3f, 0f, 0.5f), 0.01f);
			Assert.Equal(5f, ease(2f, 3f, 0.5f, 0.5f), 0.01f);
		}
	}
}
