/*
 * Keeps a persistent queue of currency transactions for each user, stored as XML in PlayerPrefs
 * under "Transactions". SetUser must run first to pick or create the user's list, keyed by id plus
 * "_transactions"; until then, PerformTransaction and SendTransactionsToServer do nothing. A new
 * transaction is stored and saved, then applied: studs move locally and the web API is called.
 * CompleteTransaction undoes the local move on failure and deletes the record. Pending flags are
 * cleared on load so that SendTransactionsToServer resends leftover transactions.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Lorrorio.Core;


[System.Serializable, XmlRoot("AllUserTransactions")]
public class Transactions
{
    /// <summary>
    /// Each user's list is written as a "UserTransaction" item inside a "UserTransactions" element.
    /// </summary>
    [XmlArray("UserTransactions"), XmlArrayItem("UserTransaction", typeof(UserTransactions))]
    public List<UserTransactions> userTransactions;

    public Transactions()
    {
        userTransactions = new List<UserTransactions>();
    }
}

[System.Serializable]
public class CurrencyTransaction
{

    [XmlAttribute("id")]
    public string id;

    /// <summary>
    /// Saved data uses the element name "amout"; renaming it would stop existing saved amounts from
    /// loading.
    /// </summary>
    [XmlElement("amout")]
    public int amount;

    [XmlElement("waitForResponse")]
    public bool waitForResponse;

    [XmlElement("type")]
    public TransactionType type;

    /// <summary>
    /// XmlSerializer needs this parameterless constructor to rebuild objects from saved data.
    /// </summary>
    public CurrencyTransaction()
    {
        waitForResponse = false;
    }

    public CurrencyTransaction(string id,int amout,TransactionType type)
    {
        this.id = id;
        this.amount = amout;
        this.type = type;
    }
}

public class TransactionManager : IndestructibleSingletonBehaviour<TransactionManager>
{
    public const string TRANSACTION_KEY = "Transactions";
    
    Transactions m_transactions;
    UserTransactions m_userTransactions;

    public float timeOut = 1;

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        m_transactions = LoadTransactions();

        // An empty or unreadable store leads to a fresh, empty set.
        if (m_transactions == null)
            m_transactions = new Transactions();
    }

    public void SetUser(string id)
    {
        // Trims duplicate lists for this user down to one, then saves, before looking the list up.
        ClearUpTransactions(id + "_transactions");
        m_userTransactions = GetUserTransactions(id+"_transactions");
        if(m_userTransactions == null)
        {
            m_userTransactions = new UserTransactions(id + "_transactions");
            m_transactions.userTransactions.Add(m_userTransactions);
        }
    }

    public void SendTransactionsToServer()
    {
        if (m_userTransactions == null)
            return;

        foreach (CurrencyTransaction transac in m_userTransactions.transactions)
        {
            // Skips transactions already in flight so they are not applied twice.
            if (!transac.waitForResponse)
                StartCoroutine("ApplyTransaction", transac);
        }
    }

    public void Deposit(int amount)
    {
        // Abs makes the sign irrelevant; Withdraw(-20) withdraws 20, and only the type sets the
        // direction.
        PerformTransaction(Mathf.Abs(amount), TransactionType.Deposit);
    }

    public void Withdraw(int amount)
    {
        PerformTransaction(Mathf.Abs(amount), TransactionType.Withdraw);
    }
    
    public void PerformTransaction(int amount,TransactionType Type)
    {
        if (m_userTransactions == null)
            return;
        
        CurrencyTransaction ct = CreateTransaction(Mathf.Abs(amount), Type);

        PushTransaction(ct);
        // Stored and saved before applying, so the record survives if the app ends before the
        // server replies.
        SaveTransactions();

        StartCoroutine("ApplyTransaction", ct);
    }

    public void CompleteTransaction(string id, bool success)
    {
        // Unknown ids, such as ones already completed, are ignored; this needs SetUser to have
        // run.
        CurrencyTransaction ct = GetTransaction(id);
        if(ct != null)
        {
            if(!success)
            {
                // On failure the local stud move is undone; on success it stays.
                ReverseApplyTransaction(ct);
            }

            PopTransaction(ct);
            SaveTransactions();
        }
    }

    CurrencyTransaction CreateTransaction(int amount,TransactionType type)
    {
        // A new GUID per transaction keeps ids unique across users and sessions.
        string id = System.Guid.NewGuid().ToString();
        CurrencyTransaction ct = new CurrencyTransaction(id, Mathf.Abs(amount), type);
        return ct;
    }

    IEnumerator ApplyTransaction(CurrencyTransaction transaction)
    {
        transaction.waitForResponse = true;

        switch (transaction.type)
        {
            case TransactionType.Deposit:
                // Waits one frame, then moves studs locally before calling the server;
                // CompleteTransaction later reports the result.
                yield return 0;
                SingletonBehaviour<User>.Instance.TransferStudsToCurrency((int)transaction.amount);
                SingletonBehaviour<LegoAPI>.Instance.Deposit(transaction.id, transaction.amount);
                break;

            case TransactionType.Withdraw:
                yield return 0;
                SingletonBehaviour<User>.Instance.TransferCurrencyToStuds(transaction.amount);
                SingletonBehaviour<LegoAPI>.Instance.Withdraw(transaction.id, transaction.amount);
                break;
        }
    }

    void ReverseApplyTransaction(CurrencyTransaction transaction)
    {
        // Applies the opposite local transfer to the one made in ApplyTransaction.
        transaction.waitForResponse = false;
        switch (transaction.type)
        {
            case TransactionType.Deposit:
                SingletonBehaviour<User>.Instance.TransferCurrencyToStuds((int)transaction.amount);
                break;

            case TransactionType.Withdraw:
                SingletonBehaviour<User>.Instance.TransferStudsToCurrency((int)transaction.amount);
                break;
        }
    }

    void SaveTransactions()
    {
        // Serializes every user's list each time, not just the current one.
        PlayerPrefs.SetString(TRANSACTION_KEY, Lego.Serializer.SerializeObjectToString(m_transactions));
        PlayerPrefs.Save();
    }

    Transactions LoadTransactions()
    {
        Transactions trans = null;

        string s = PlayerPrefs.GetString(TRANSACTION_KEY, string.Empty);

        if (!string.IsNullOrEmpty(s))
        {
            trans = Lego.Serializer.DeserializeStringToObject<Transactions>(s);
        }

        if (trans != null && trans.userTransactions != null)
        {
            foreach (UserTransactions userTransaction in trans.userTransactions)
            {
                if (userTransaction.transactions != null)
                {
                    foreach (CurrencyTransaction transac in userTransaction.transactions)
                    {
                        // No coroutine survives a restart, so loaded transactions are marked not
                        // pending and become eligible for resending.
                        transac.waitForResponse = false;
                    }
                }
            }
        }

        return trans;
    }

    void PushTransaction(CurrencyTransaction transaction)
    {
        
        // A transaction whose id is already queued is not added again.
        foreach (CurrencyTransaction ct in m_userTransactions.transactions)
        {
            if(ct.id == transaction.id)
                return;
        }

        m_userTransactions.transactions.Add(transaction);
    }

    void PopTransaction(CurrencyTransaction transaction)
    {
        // Removes only the first entry with a matching id.
        for (int i = 0; i < m_userTransactions.transactions.Count; ++i)
        {
            if (m_userTransactions.transactions[i].id == transaction.id)
            {
                m_userTransactions.transactions.RemoveAt(i);
                return;
            }
        }
    }

    CurrencyTransaction GetTransaction(string id)
    {
        foreach (CurrencyTransaction transaction in m_userTransactions.transactions)
        {
            if (transaction.id == id)
                return transaction;
        }

        return null;
    }

    void ClearUpTransactions(string userid)
    {
        int countUser = 0;
        for(int i=0;i<m_transactions.userTransactions.Count;i++)
        {
            if(m_transactions.userTransactions[i].userid == userid)
                countUser++;
        }

        while(countUser>1)
        {
            for(int i=0;i<m_transactions.userTransactions.Count;i++)
            {
                if(countUser>1 && m_transactions.userTransactions[i].userid == userid)
                {
                    m_transactions.userTransactions.RemoveAt(i);
                    countUser--;
                    // RemoveAt shifts later entries down, so the index is reset, and the loop's
                    // increment then resumes the scan at index 1.
                    i = 0;
                }
            }
        }

        SaveTransactions();
    }

    UserTransactions GetUserTransactions(string userid)
    {
        foreach (UserTransactions ut in m_transactions.userTransactions)
        {
            if (ut.userid == userid)
                return ut;
        }

        return null;
    }
}
