// Stand-in for the Android in-app billing plugin (AndroidPurchases, PurchaseInfo). Like the store, it
// answers a purchase later (AnswerFrames frames on) by SendMessage to the receiver object: cancelled,
// unless a test has set PayNext.
using System.Collections.Generic;
using UnityEngine;

public class PurchaseInfo
{
	public string orderId;
	public string productId;
	public int purchaseState;
	public long purchaseTime;
}

public class AndroidPurchases : MonoBehaviour
{
	public const string ReceiverName = "MyUnityGameObject";	// the object holding MyUnityGameObjectReceiver
	public const int AnswerFrames = 30;
	public static bool PayNext;	// set by a test only: the next purchase is paid
	private static List<string[]> _answers = new List<string[]>();
	private static int _wait;
	private static AndroidPurchases _store;

	public static void Load()
	{
		Debug.Log("AndroidPurchases.Load");
	}

	public static void StopInAppBilling()
	{
		Debug.Log("AndroidPurchases.StopInAppBilling");
		_answers.Clear();
	}

	public static void PurchaseItem(string productId)
	{
		Debug.Log("AndroidPurchases.PurchaseItem " + productId);
		if(PayNext){
			_answers.Add(new string[] { "OnPurchaseResponse", "{\"orderId\":\"standin-" + productId + "\",\"productId\":\"" + productId + "\",\"purchaseState\":0,\"purchaseTime\":0}" });
			_answers.Add(new string[] { "OnRequestPurchaseResponse", "RESULT_OK" });
		}else{
			_answers.Add(new string[] { "OnRequestPurchaseResponse", "RESULT_USER_CANCELED" });
		}
		PayNext = false;
		_wait = AnswerFrames;
		if(_store == null)
			_store = new GameObject("AndroidPurchases").AddComponent(typeof(AndroidPurchases)) as AndroidPurchases;
	}

	public static void UpdatePurchase(PurchaseInfo purchase)
	{
		Debug.Log("AndroidPurchases.UpdatePurchase " + purchase.orderId + " " + purchase.productId);
	}

	void Update()
	{
		if(_answers.Count == 0 || --_wait > 0)
			return;
		string[][] answers = _answers.ToArray();
		_answers.Clear();
		GameObject receiver = GameObject.Find(ReceiverName);
		foreach(string[] answer in answers){
			if(receiver != null)
				receiver.SendMessage(answer[0], answer[1]);
		}
	}
}
