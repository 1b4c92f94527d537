using UnityEngine;

// The game's side of Google Play billing. Products are "com.hoplite.broadsword1.<id>"; a product is owned when
// PlayerPrefs "<full product id>" is 1, which only a purchase that the billing plugin reports as succeeded
// (or a restore of a purchase it reports in the inventory) sets. Purchase results go to the open shop panels.
public class Store : MonoBehaviour
{
	private const string ProductPrefix = "com.hoplite.broadsword1.";

	private static Store m_instance;

	public static Store Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject storeObject = new GameObject("Store");
				DontDestroyOnLoad(storeObject);
				m_instance = storeObject.AddComponent<Store>();
			}
			return m_instance;
		}
	}

	public BuyFullVersionPanel BuyFullVersionPanel { get; set; }
	public ShopUI ShopUI { get; set; }

	static Store()
	{
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailedEvent;
	}

	public void Initialize()
	{
		GoogleIAB.init();
	}

	public static bool OwnsProduct(string productId)
	{
		return PlayerPrefs.GetInt(ProductPrefix + productId, 0) == 1;
	}

	public static void SaveProduct(string productId)
	{
		PlayerPrefs.SetInt(productId, 1);
		PlayerPrefs.Save();
	}

	public static void Consume(string productId)
	{
		GoogleIAB.consumeProduct(ProductPrefix + productId);
	}

	public static void Purchase(string productId)
	{
		GoogleIAB.purchaseProduct(ProductPrefix + productId);
	}

	public static void Query()
	{
		GoogleIAB.queryInventory();
	}

	private static void OnPurchaseSucceededEvent(GooglePurchase p_purchase)
	{
		SaveProduct(p_purchase.productId);

		if (m_instance == null)
			return;
		if (m_instance.ShopUI != null)
			m_instance.ShopUI.OnPurchaseSucceededEvent(p_purchase);
		if (m_instance.BuyFullVersionPanel != null)
			m_instance.BuyFullVersionPanel.OnPurchaseSucceededEvent();
	}

	private static void OnPurchaseFailedEvent(string p_error)
	{
		Debug.Log("Store - purchase failed: " + p_error);

		if (m_instance == null)
			return;
		if (m_instance.ShopUI != null)
			m_instance.ShopUI.OnPurchaseFailedEvent();
		if (m_instance.BuyFullVersionPanel != null)
			m_instance.BuyFullVersionPanel.OnPurchaseFailedEvent();
	}
}
