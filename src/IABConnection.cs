/*
 * Starts Android in-app billing through AndroidPurchases and requests coin packs by product ID.
 * Each Buy method stores its ID in purchaseID before calling PurchaseItem.
 * MyUnityGameObjectReceiver later reads that ID to decide which pack to credit, and only the most
 * recent request is kept.
 */
using UnityEngine;

public class IABConnection : MonoBehaviour 
{
    private static IABConnection _instance;

    private string purchaseID;

    public string PurchaseID {
        get {
            return purchaseID;
        }
    }

    // Use this for initialization
    void Start () 
    {
        AndroidPurchases.Load();
        // _instance is set only here, so GetInstance returns null until this component's Start has
        // run.
        _instance = this;
    }

    public static IABConnection GetInstance()
    {
        return _instance;
    }

    void OnDestroy()
    {
        // Clean up the billing listener
        AndroidPurchases.StopInAppBilling();
    }

    // Update is called once per frame
    void Update () 
    {
	
    }

    public void Buy2000Corns()
    {
        purchaseID = "eq_2000coins";
        AndroidPurchases.PurchaseItem("eq_2000coins");
    }
    public void Buy5000Corns()
    {
        purchaseID = "eq_5000coins";
        AndroidPurchases.PurchaseItem("eq_5000coins");
    }
    public void Buy12000Corns()
    {
        purchaseID = "eq_12000coins";
        AndroidPurchases.PurchaseItem("eq_12000coins");
    }
    public void Buy21000Corns()
    {
        purchaseID = "eq_21000coins";
        AndroidPurchases.PurchaseItem("eq_21000coins");
    }
    public void Buy32000Corns()
    {
        purchaseID = "eq_32000coins";
        AndroidPurchases.PurchaseItem("eq_32000coins");
    }
    public void Buy45000Corns()
    {
        purchaseID = "eq_45000coins";
        AndroidPurchases.PurchaseItem("eq_45000coins");
    }
    public void Buy99999Corns()
    {
        purchaseID = "eq_99999coins";
        AndroidPurchases.PurchaseItem("eq_99999coins");
    }

}
