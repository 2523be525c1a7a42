/*
 * A lazily created singleton that passes coin-pack purchases on to the Android billing component.
 * Each coin method sets Purchasing to true and then calls IABConnection.GetInstance(). If that
 * component has not yet run Start, the call throws a NullReferenceException. The
 * DllImport("__Internal") declarations bind to native functions linked into the player binary.
 */
using System.Runtime.InteropServices;
using UnityEngine;
 
public class IAPConnection
{
    private const int IAP_CONNECTION_TIME_OUT = 60;
    private bool _purchasing;

    [DllImport ("__Internal")]
    private static extern bool CanPurchase();
	
    [DllImport ("__Internal")]
    private static extern void Buy2000C();
    
    [DllImport ("__Internal")]
    private static extern void Buy5000C();
    
    [DllImport ("__Internal")]
    private static extern void Buy12000C();
    
    [DllImport ("__Internal")]
    private static extern void Buy21000C();
    
    [DllImport ("__Internal")]
    private static extern void Buy32000C();
    
    [DllImport ("__Internal")]
    private static extern void Buy45000C();

    [DllImport ("__Internal")]
    private static extern void Buy99999C();
    
    [DllImport ("__Internal")]
    private static extern void BuyiAD();
    
    [DllImport ("__Internal")]
    private static extern void Buy2Minetes();
    
    [DllImport ("__Internal")]
    private static extern void Buy5Minutes();
    
    [DllImport ("__Internal")]
    private static extern void BuyFullPackage();
    
    [DllImport ("__Internal")]
    private static extern void RestorePurchase();

    private static IAPConnection _instance;
    
    /// <summary>
    /// The constructor is private, so GetInstance is the only way to get the object; it creates the
    /// object on the first call and returns the same one afterwards.
    /// </summary>
    private IAPConnection()
    {
    }

    public static IAPConnection GetInstance()
    {
        if (_instance == null) {
            _instance = new IAPConnection();
        }
        return _instance;
    }
	
    public void ReadProductInfo()
    {
		
    }

    /// <summary>
    /// Returns true on every call without checking the network.
    /// </summary>
    public bool NetworkActive()
    {
		return true;
    }
	
    public void Buy2000Corns()
    {
		Purchasing = true;
		IABConnection.GetInstance().Buy2000Corns();
    }
    
    public void Buy5000Corns()
    {
		Purchasing = true;
		IABConnection.GetInstance().Buy5000Corns();
    }
    
    public void Buy12000Corns()
    {
		Purchasing = true;
		IABConnection.GetInstance().Buy12000Corns();
    }

    public void Buy21000Corns()
    {
		Purchasing = true;
		IABConnection.GetInstance().Buy21000Corns();
    }

    public void Buy32000Corns()
    {
		Purchasing = true;
		IABConnection.GetInstance().Buy32000Corns();
    }

    public void Buy45000Corns()
    {
		Purchasing = true;
		IABConnection.GetInstance().Buy45000Corns();
    }

    public void Buy99999Corns()
    {
		Purchasing = true;
		IABConnection.GetInstance().Buy99999Corns();
    }

    public void BuyiADRemove()
    {
    }

    public void Buy2Min()
    {
    }

    public void Buy5Min()
    {
    }

    public void BuyFullPack()
    {
    }

    public void RestorePurchaseEx()
    {
    }

    /// <summary>
    /// Every coin Buy method sets this to true, but nothing in this class sets it back, so clearing
    /// it is left to code that uses the setter.
    /// </summary>
    public bool Purchasing
    {
        get { return _purchasing; }
        set { _purchasing = value; }
    }
}
