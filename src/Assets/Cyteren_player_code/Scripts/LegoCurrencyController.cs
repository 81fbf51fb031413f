/*
 * Connects a messenger event bus to the sibling LegoCurrencyManager component. It subscribes in
 * Awake and unsubscribes in OnDestroy. It forwards begin-request messages to the manager's login
 * check, relays deposits as "StudsDeposited", and turns balance replies into "UpdateIconState". A
 * one-second repeating poll, started by OnWebviewSessionOpened and cancelled by OnStopCoroutine,
 * watches IsRequestCompleted.
 */
using UnityEngine;

public class LegoCurrencyController : MonoBehaviour
{
    private bool isLoggedIn = false;
    
    void Awake()
    {
         Messenger<string,LegoCurrencyManager.CurrentOperation>.AddListener("CurrentBalance", OnCurrentBalanceReceived);
         Messenger<int>.AddListener("BalanceDeposited", OnCurrentBalanceDeposited);
         Messenger<LegoCurrencyManager.CurrentOperation>.AddListener("BeginRequest", OnBeginRequest);
    }


    void OnDestroy()
    {
        // Uses the same names and handlers as Awake, so a destroyed component gets no further
        // broadcasts.
        Messenger<string,LegoCurrencyManager.CurrentOperation>.RemoveListener("CurrentBalance", OnCurrentBalanceReceived);
        Messenger<int>.RemoveListener("BalanceDeposited", OnCurrentBalanceDeposited);
        Messenger<LegoCurrencyManager.CurrentOperation>.RemoveListener("BeginRequest", OnBeginRequest);
	}

    void OnCurrentBalanceReceived(string balance, LegoCurrencyManager.CurrentOperation _currentOp)
    {
        string sStuds = balance;
        int studs;
        // A balance that parses as an integer, such as "250", marks the user logged in. A
        // non-numeric reply leaves the flag as it was.
        bool result = int.TryParse(sStuds, out studs);

        if(result)
        {
            isLoggedIn = result;
        }

        if (_currentOp == LegoCurrencyManager.CurrentOperation.WebviewSession)
        {
            GetComponent<LegoCurrencyManager>().IsRequestCompleted = true;
        }

        Messenger<bool>.Broadcast("UpdateIconState",isLoggedIn);
        
    }

    void OnCurrentBalanceDeposited(int studsDeposited)
    {
        Messenger<int>.Broadcast("StudsDeposited",studsDeposited);
    }

    void OnBeginRequest(LegoCurrencyManager.CurrentOperation _currOp)
    {
        GetComponent<LegoCurrencyManager>().CheckIfUserLoggedIn(_currOp);
    }

    void OnWebviewSessionOpened(string message)
    {
        InvokeRepeating("CloseWebviewIfAuthenticated",1,1);
    }

    void OnStopCoroutine(string message)
    {
        CancelInvoke("CloseWebviewIfAuthenticated");
        Messenger<bool>.Broadcast("SetCollisionMask",false);

        Messenger<bool>.Broadcast("SetDepositButtonState", true);
    }

    void CloseWebviewIfAuthenticated()
    {
        if(GetComponent<LegoCurrencyManager>().IsRequestCompleted)
        {
            // Clearing the flag lets the next webview-session reply set it again.
            GetComponent<LegoCurrencyManager>().IsRequestCompleted = false;
        }
    }
}
