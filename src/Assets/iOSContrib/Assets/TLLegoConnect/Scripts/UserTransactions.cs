using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The currency transactions of one user still waiting for the server's answer, saved between sessions.
/// </summary>
[System.Serializable]
public class UserTransactions
{
    [XmlAttribute("userid")]
    public string userid;

    [XmlArray("Transactions"), XmlArrayItem("Transaction", typeof(CurrencyTransaction))]
    public List<CurrencyTransaction> transactions;

    public UserTransactions()
    {
        userid = string.Empty;
        transactions = new List<CurrencyTransaction>();
    }

    public UserTransactions(string userid)
    {
        this.userid = userid;
        transactions = new List<CurrencyTransaction>();
    }
}
