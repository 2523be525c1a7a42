/*
 * Handles billing callbacks, each delivered as one string, adds each message to an in-memory log
 * and turns a purchase result into a coin grant. OnRequestPurchaseResponse reads the product ID
 * that IABConnection stored for the pending request. It maps that ID to a pack code for
 * GameEngine.PurchaseCorns and reports any result other than success as "FAIL" with the raw
 * message. OnPurchaseResponse parses JSON into a PurchaseInfo with LitJson and passes it to
 * AndroidPurchases.
 */
using System;
using UnityEngine;
using LitJson;

public class MyUnityGameObjectReceiver : MonoBehaviour 
{
    private string _log;

    public string logInfo
    {
        get { return _log; }
    }

    public void OnBillingSupported(string message)
    {
        BillingLog("OnBillingSupported: " + message);
        Debug.Log("OnBillingSupported  enter  message=" + message);
    }

    public void OnPurchaseStateChange(string message)
    {
        BillingLog("OnPurchaseStateChange: " + message);
        Debug.Log("OnPurchaseStateChange  enter  message=" + message);
    }

    public void OnRequestPurchaseResponse(string message)
    {
        BillingLog("OnRequestPurchaseResponse: " + message);
        Debug.Log("OnRequestPurchaseResponse  enter  message=" + message);
        // Only the exact, case-sensitive string "RESULT_OK" counts as success. IABConnection's
        // PurchaseID must not be null here, because Equals is called on it.
        if (message.Equals("RESULT_OK"))
        {
            if (IABConnection.GetInstance().PurchaseID.Equals("eq_2000coins"))
            {
                GameEngine.GetInstance().PurchaseCorns("2000C", null);
            }
            else if (IABConnection.GetInstance().PurchaseID.Equals("eq_5000coins"))
            {
                GameEngine.GetInstance().PurchaseCorns("5000C", null);
            }
            else if (IABConnection.GetInstance().PurchaseID.Equals("eq_12000coins"))
            {
                GameEngine.GetInstance().PurchaseCorns("12000C", null);
            }
            else if (IABConnection.GetInstance().PurchaseID.Equals("eq_21000coins"))
            {
                GameEngine.GetInstance().PurchaseCorns("21000C", null);
            }
            else if (IABConnection.GetInstance().PurchaseID.Equals("eq_32000coins"))
            {
                GameEngine.GetInstance().PurchaseCorns("32000C", null);
            }
            else if (IABConnection.GetInstance().PurchaseID.Equals("eq_45000coins"))
            {
                GameEngine.GetInstance().PurchaseCorns("45000C", null);
            }
            else if (IABConnection.GetInstance().PurchaseID.Equals("eq_99999coins"))
            {
                GameEngine.GetInstance().PurchaseCorns("99999C", null);
            }
            else
            {
                // If the stored ID matches no pack, no coins are granted and only a warning is
                // shown.
                MessageWindow.GetInstance().ShowWarning("Purchased item: [" + message + "]");
            }
        }
        else
        {
            GameEngine.GetInstance().PurchaseCorns("FAIL", message);
        }
    }

    public void OnRestoreTransactionsResponse(string message)
    {
        BillingLog("OnRestoreTransactionsResponse: " + message);
        Debug.Log("OnRestoreTransactionsResponse  enter  message=" + message);
    }

    public void OnPurchaseResponse(string message)
    {
        BillingLog("OnPurchaseResponse: " + message);
        Debug.Log("OnPurchaseResponse  enter  message=" + message);
        var purchase = JsonMapper.ToObject<PurchaseInfo>(message);
        // If the parser returns null, nothing is passed to AndroidPurchases.
        if (purchase == null)
        {
            return;
        }
        AndroidPurchases.UpdatePurchase(purchase);
    }

    public void OnError(string message)
    {
        BillingLog("OnError: " + message);
    }

    private void BillingLog(string logInfo)
    {
        // New entries are put at the front, so logInfo shows the newest message first, and no
        // entry is removed while the object exists.
        _log = logInfo + Environment.NewLine + _log; 
    }
}
