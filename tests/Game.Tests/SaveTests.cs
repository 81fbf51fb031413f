using Xunit;

public class SaveTests
{
	[Fact]
	public void AUserSaveRoundTripsThroughCompressedXml()
	{
		BuildingItemLot lot = new BuildingItemLot("NC01_2");
		lot.items.Add(new BuildingItem("L1", "Tree"));
		lot.items.Add(new BuildingItem("L2", null));

		string xml = Lego.Serializer.SerializeObjectToString(lot);
		string packed = Lego.Serializer.Compress(xml);
		BuildingItemLot back = Lego.Serializer.DeserializeStringToObject<BuildingItemLot>(Lego.Serializer.Decompress(packed));

		Assert.DoesNotContain("<", packed);
		Assert.Equal("NC01_2", back.lotID);
		Assert.Equal("Tree", back.items[0].name);
		Assert.Equal(BuildingItem.EMPTY, back.items[1].name);
	}

	[Fact]
	public void AnOldPlainXmlSaveIsReadAsItIs()
	{
		Assert.Equal("<UserData />", Lego.Serializer.Decompress("<UserData />"));
	}
}
