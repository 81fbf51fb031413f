using System.Collections.Generic;
using Xunit;

public class TrainTypeTests
{
	[Fact]
	public void ATrainOfSeveralKindsTakesTheTemplateOfEach()
	{
		List<int> templates = (TrainType.Passenger_B | TrainType.Freigth_C).GetTemplate();

		Assert.Equal(new List<int> { 1, 5 }, templates);
	}
}
