/*
 * Loads neighborhood prices from an XML TextAsset and handles the stud purchase that
 * Neighborhood.Purchase relies on. The XML is read into Neighborhoods/NeighborhoodData and
 * flattened into an id-to-price dictionary at singleton awake. The controller also answers whether
 * any unlocked neighborhood offers a job type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("NeigborhoodCost")]
public class Neighborhoods
{
    [XmlElement("Neighborhood", typeof(NeighborhoodData))]
    public NeighborhoodData[] neighborhoods { get; set; }
}

public class NeighborhoodData
{
    [XmlAttribute("id")]
    public string ID { get; set; }

    /// <summary>
    /// The price is the element text, so an entry id="X" with text 5000 maps X to 5000.
    /// </summary>
    [XmlText(typeof(int))]
    public int Price { get; set; }
}

public class NeighborhoodController : SingletonBehaviour<NeighborhoodController>
{
    public TextAsset asset;

    private Neighborhood[] m_neighborhoods;
    private Dictionary<string, int> m_prices = new Dictionary<string, int>();

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        m_prices = Load(asset);
        // Captures only the neighborhoods present at awake.
        m_neighborhoods = FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];
    }

    public bool IsJobTypeAvailable(JobType type)
    {
        foreach (Neighborhood neighborhood in m_neighborhoods)
        {
            if (neighborhood.unlocked)
            {
                JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();
                if (dispatcher && dispatcher.GetCountForType(type) > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Unknown ids and a missing asset both give 0, which makes such a neighborhood free to buy.
    /// </summary>
    public int GetPrice(string id)
    {
        if (m_prices != null)
        {
            if (m_prices.ContainsKey(id))
            {
                return m_prices[id];
            }
        }
        return 0;
    }

    public bool PurchaseNeighborhood(string id)
    {
        int price = GetPrice(id);

        if (SingletonBehaviour<User>.Instance.HasStuds(price))
        {
            SingletonBehaviour<User>.Instance.RemoveStuds(price);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null for a null asset; a duplicate id in the XML makes Add throw.
    /// </summary>
    public static Dictionary<string, int> Load(TextAsset asset)
    {
        if (null != asset)
        {
            using (System.IO.StreamReader stream = new System.IO.StreamReader(new System.IO.MemoryStream(asset.bytes)))
            {
                XmlRootAttribute r = new XmlRootAttribute();
                r.ElementName = "NeigborhoodCost";
                r.IsNullable = true;
                XmlSerializer serializer = new XmlSerializer(typeof(Neighborhoods), r);
                Neighborhoods xmlCities = (Neighborhoods)serializer.Deserialize(stream);

                Dictionary<string, int> dico = new Dictionary<string, int>();
                foreach (NeighborhoodData data in xmlCities.neighborhoods)
                {
                    dico.Add(data.ID, data.Price);
                }
                return dico;
            }
        }
        return null;
    }
}
