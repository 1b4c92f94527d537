// Stand-in for Prime31's GoogleIABManager: the billing events. GoogleIAB (the billing stand-in) raises them
// while it handles a call; billingNotSupportedEvent and queryInventoryFailedEvent are never raised.
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	/// <summary>
	/// Here these events fire during the GoogleIAB call itself, before that call returns, while
	/// Prime31 raises them later from the native plugin's callback messages.
	/// </summary>
	internal static void RaiseBillingSupported() { billingSupportedEvent.fire(); }

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent.fire(purchase); }
	internal static void RaisePurchaseFailed(string error) { purchaseFailedEvent.fire(error); }
	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase) { consumePurchaseSucceededEvent.fire(purchase); }
	internal static void RaiseConsumePurchaseFailed(string error) { consumePurchaseFailedEvent.fire(error); }
}
