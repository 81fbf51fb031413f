/*
 * XmlSerializer shapes for the promo and alias files: a "Promo" root holding "Code" elements and a
 * "PromoAlias" root holding "Alias" elements, with every field stored as an attribute.
 */
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("PromoAlias")]
public class PromoAlias
{
	[XmlElement("Alias", typeof(PromoAliasXML))]
	public PromoAliasXML[] promoAliasList { set; get; }
}

public class PromoAliasXML
{
	[XmlAttribute("name")] public string name { set; get; }
	[XmlAttribute("code")] public string code { set; get; }
}

[XmlRoot("Promo")]
public class PromoList
{
	[XmlElement("Code", typeof(PromoDataXML))]
	public PromoDataXML[] promoList { set; get; }
}

/// <summary>
/// The "name" attribute becomes the promo's code, and "type" must match a `PromoType` member name.
/// "value" stays text here, and `PromoController` decides whether to read it as a number or an enum
/// name.
/// </summary>
public class PromoDataXML
{
	[XmlAttribute("name")] public string code { set; get; }
	[XmlAttribute("type")] public PromoType type { set; get; }
	
	[XmlAttribute("value")] public string value { set; get; }
	[XmlAttribute("data")] public string data { set; get; }
}
