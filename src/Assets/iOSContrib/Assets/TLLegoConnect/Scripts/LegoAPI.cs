using UnityEngine;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Client of the LEGO ID service: sign-in, the saved state, the stud currency, scores, caught crooks and the billboard
/// video list. The service is not part of this project: this client is never signed in, holds no balance, gets no
/// video list, and every transaction it is asked for is refused.
/// </summary>
public class LegoAPI : IndestructibleSingletonBehaviour<LegoAPI>
{
    public bool isLogged = false;
    public bool isStateLoaded = false;
    public bool isFirstPlay = true;
    public string dataState = string.Empty;
    public string BillboardVideos = string.Empty;
    public int Currency = 0;

    public void SetState(string state)
    {
        dataState = state;
    }

    public void CurrencyBalance()
    {
    }

    public void SendScore(JobType type, int score)
    {
    }

    public void CatchCrook(string id)
    {
        Debug.Log("LegoAPI: not signed in, crook " + id + " not caught");
    }

    public void Deposit(string id, int amount)
    {
        SingletonBehaviour<TransactionManager>.Instance.CompleteTransaction(id, false);
    }

    public void Withdraw(string id, int amount)
    {
        SingletonBehaviour<TransactionManager>.Instance.CompleteTransaction(id, false);
    }

    public string CalculateChecksum(string data, string key)
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(data + key));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
