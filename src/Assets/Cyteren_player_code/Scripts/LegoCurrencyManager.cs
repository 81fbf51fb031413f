/*
 * Talks to web currency services through Unity WWW requests and reports the results over
 * Messenger. CheckIfUserLoggedIn asks the token endpoint for deposits and the balance endpoint
 * otherwise, and WaitForRequest passes each reply to ProcessData by operation. A deposit takes
 * several steps: get a token, read the user's studs, checksum the studs plus the token, and post
 * to the deposit URL. It then requests the balance again as ConfirmDeposit and compares it with
 * the earlier balance plus the deposit. The requestCompleted flag is shared with the controller
 * that polls webview sessions.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using System.Security.Cryptography;

using System.Xml;


public class LegoCurrencyManager : MonoBehaviour
{
    public static string loginPageURL = "https://account.example/en-us/incontext/signin.aspx";
    public static string logoutPageURL = "https://account2.example/account/client/logout";
    
    private static string tokenURL = "https://www.portal.example/city/services/city/mycity/token.svc/get";
    private static string balanceURL = "https://www.portal.example/city/services/city/mycity/currency.svc/balance";
    
    private static string depositURL = "https://www.portal.example/city/services/city/mycity/currency.svc/deposit/";
    
    private bool isUserLoggedIn = false;

    public enum CurrentOperation
    {
        /// <summary>
        /// Each request carries one of these values so its reply is routed to the right branch of
        /// ProcessData.
        /// </summary>
        RequestBalance = 0, DepositStuds, Logout, Login, CheckStatus, WebviewSession, ConfirmDeposit, AutoLogin
    }
    
    /// <summary>
    /// XPath locations of the value and checksum inside the XML replies.
    /// </summary>
    private static string responseField = "//data/response";
    private static string checksumField = "//data/checksum";   
    
    private bool requestCompleted = false;

    int studsFromUserProfile = 0;
    /// <summary>
    /// Updated by every balance reply and used as the baseline for ConfirmDeposit; it stays 0 until
    /// a balance has been fetched.
    /// </summary>
    int studsFromWebBeforeDeposit = 0;
    int studsFromWebAfterDeposit = 0;
    
    void Awake()
    {
        // Starts as true, meaning no webview request is pending.
        requestCompleted = true;
        studsFromUserProfile = SingletonBehaviour<User>.Instance.GetStuds();
    }

    public string ParseResponseXml(string data, string param)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, no external resources are fetched while the XML is loaded.
        doc.XmlResolver = null;
        doc.LoadXml(data);

        XmlNode node = doc.SelectSingleNode(param);
        // If the path matches nothing, node is null and reading InnerText throws.
        return node.InnerText;
    }

    IEnumerator WaitForRequest(WWW www, CurrentOperation _currentOp)
    {
        // Waits until the download finishes before reading error or text.
        yield return www;
        
        if (string.IsNullOrEmpty(www.error))
        {
            string responseString = www.text;
            
            ProcessData(responseString, _currentOp);
        }
        else
        {
            // On failure, a webview session still counts as completed so the poll can end, and a
            // failed AutoLogin marks the prompt as shown; other operations fail without any
            // broadcast.
            if (_currentOp == CurrentOperation.WebviewSession)
            {
                requestCompleted = true;
            }
            else
            {
                if(_currentOp == CurrentOperation.AutoLogin)
                {
                    SingletonBehaviour<User>.Instance.AutoLoginShown = true;
                }
            }
        }
    }

    IEnumerator DepositStuds(WWW www)
    {
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // A successful post only means the request went through; the deposit is confirmed by
            // reading the balance again.
            CheckIfUserLoggedIn(CurrentOperation.ConfirmDeposit);
        }
        else
        {
            Messenger<bool>.Broadcast("TransferResultReceived", false);
            Messenger<bool>.Broadcast("SetDepositButtonState", true); 
        }
    }
    
    void ProcessData(string data, CurrentOperation _currentOp)
    {
        switch (_currentOp)
        {
            case CurrentOperation.RequestBalance:
            case CurrentOperation.Login:
            case CurrentOperation.CheckStatus:
            case CurrentOperation.WebviewSession:
                // Convert.ToInt32 throws if the response text is not a whole number.
                studsFromWebBeforeDeposit = System.Convert.ToInt32(GetCurrentBalance(data));
                Messenger<string,CurrentOperation>.Broadcast("CurrentBalance", studsFromWebBeforeDeposit.ToString(), _currentOp);
            break;

            case CurrentOperation.DepositStuds:
                // Reads the user's studs when the token arrives, and that amount is what gets
                // deposited and later checked.
                studsFromUserProfile = SingletonBehaviour<User>.Instance.GetStuds();
                CalculateCheckSumAndDeposit(data, studsFromUserProfile.ToString());
            break;

            case CurrentOperation.ConfirmDeposit:
                studsFromWebAfterDeposit = System.Convert.ToInt32(GetCurrentBalance(data));

                // For example, 300 before plus 50 deposited must read back as 350; only then is 50
                // broadcast as deposited.
                if(studsFromWebAfterDeposit == studsFromUserProfile + studsFromWebBeforeDeposit)
                {
                    Messenger<int>.Broadcast("BalanceDeposited", studsFromUserProfile);
                    Messenger<bool>.Broadcast("TransferResultReceived", true);
                    Messenger<bool>.Broadcast("SetDepositButtonState", true);
                }
                else
                {
                    // A mismatch reports failure but leaves the deposit button state as it is.
                    Messenger<bool>.Broadcast("TransferResultReceived", false);
                }
            break;
        }
    }
    
    public bool IsRequestCompleted
    {
        get
        {
            return requestCompleted;
        }

        set
        {
            requestCompleted = value;
        }
    }
    
    static byte[] GetBytes(string str)
    {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        // Copies the raw UTF-16 memory of the string, two bytes per char, so "ab" becomes four
        // bytes.
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    void CalculateCheckSumAndDeposit(string responseData, string studs)
    {
        string _responseString = ParseResponseXml(responseData, responseField);
        string _checksum = ParseResponseXml(responseData, checksumField);

        // The checksum covers the stud count followed by the token, so "50" and token T become
        // "50" + T.
        string _checksum2 = SingletonBehaviour<LegoAPI>.Instance.CalculateChecksum(studs + _responseString, "YOUR_CHECKSUM_KEY");
        
        // Supplying a body makes WWW send a POST, with the checksum as its UTF-8 body.
        byte[] checksumBodyData = System.Text.Encoding.UTF8.GetBytes(_checksum2);
        
        // The stud count and token go in the URL path: deposit base, then studs, "/", token.
        string destinationURL = depositURL + studs + "/" + _responseString;
        WWW www = new WWW(destinationURL, checksumBodyData);
        
        StartCoroutine(DepositStuds(www));
    }

    string GetCurrentBalance(string responseData)
    {
        string _responseString = ParseResponseXml(responseData, responseField);

        return _responseString;
    }

    void RequestCurrencyBalance()
    {
    }

    //----------------------------------Deposit----------------->

    public void TransferStudsToWeb()
    {
        WWW www = new WWW(tokenURL);
        
        // Unlike CheckIfUserLoggedIn, this path does not check network reachability.
        StartCoroutine(WaitForRequest(www, CurrentOperation.DepositStuds));
    }

    public void CheckIfUserLoggedIn(LegoCurrencyManager.CurrentOperation _currentOp)
    {
        WWW www ;

        // Only DepositStuds needs a token; ConfirmDeposit and all other operations read the
        // balance.
        if (_currentOp == CurrentOperation.DepositStuds )
        {
           www = new WWW(tokenURL);
        }
        else
        {
           www = new WWW(balanceURL);
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // With no connection, a native window is shown and no reply is processed, so nothing
            // is broadcast.
            iOSNativeCallHandler.ShowNoConnectionWindow();
        }
        else
        {
            StartCoroutine(WaitForRequest(www, _currentOp));
        }
    }
}
