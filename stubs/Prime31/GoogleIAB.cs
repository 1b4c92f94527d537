// Stand-in for Prime31's GoogleIAB (Google Play In-App Billing). Billing is not rebuilt: the service answers UNPAID.
// init reports billing as supported; a purchase fails (purchaseFailedEvent); the inventory holds no purchase and no
// product listings. The only way to make a purchase succeed is a test's own call to TestApproveNextPurchase.
using System.Collections.Generic;

public static class GoogleIAB
{
	private static bool m_approveNextPurchase;
	private static List<GooglePurchase> m_inventory = new List<GooglePurchase>();

	// Host entry for tests only (nothing in src/ or player/ calls it): the next purchase succeeds and is kept in the inventory until consumed.
	public static void TestApproveNextPurchase()
	{
		m_approveNextPurchase = true;
	}

	public static void init()
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory()
	{
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(m_inventory), new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct(string productId)
	{
		if (Find(productId) != null)
		{
			GoogleIABManager.RaisePurchaseFailed(productId + " is already owned.");
			return;
		}
		if (!m_approveNextPurchase)
		{
			GoogleIABManager.RaisePurchaseFailed("Billing is not available: " + productId + " was not paid.");
			return;
		}
		m_approveNextPurchase = false;
		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = productId;
		m_inventory.Add(purchase);
		GoogleIABManager.RaisePurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string productId)
	{
		GooglePurchase purchase = Find(productId);
		if (purchase == null)
		{
			GoogleIABManager.RaiseConsumePurchaseFailed(productId + " is not owned.");
			return;
		}
		m_inventory.Remove(purchase);
		GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
	}

	private static GooglePurchase Find(string productId)
	{
		return m_inventory.Find(p => p.productId == productId);
	}
}
