using System;
using Xunit;

public class JobTests
{
	[Theory]
	[InlineData("Chase_01_M", JobType.Police)]
	[InlineData("FireHelicopter", JobType.FireHelicopter)]
	[InlineData("City_Mobile", JobType.UNKNOWN)]
	public void ALevelNameNamesItsJob(string level, JobType job)
	{
		Assert.Equal(job, Job.GetTypeFromLevelName(level));
	}

	[Fact]
	public void EachJobIsTheFlagOfItsIndex()
	{
		foreach (JobType job in Enum.GetValues(typeof(JobType)))
		{
			if (job == JobType.UNKNOWN) continue;
			Assert.Equal(job, (JobType)(1 << job.ToIndex()));
		}
		Assert.True(Enum.GetValues(typeof(JobType)).Length > JobType.FireHelicopter.ToIndex());
	}
}
