/*
 * Tracks in-app purchases for the full-version panel. Awake subscribes six GoogleIABManager
 * billing events, initializes Store and registers this panel with it; OnDestroy removes the same
 * handlers. Inventory query results rebuild m_alreadyPurchasedItems, which BuyFullVersionCallback
 * checks before opening the shop. While m_bQueryForRestore is set, a query result saves products
 * that Store does not yet own and reports the restore; every query result clears that flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyFullVersionPanel : UI
{
	[SerializeField] private GenericConfirmationPanel m_confirmationPanel;
	[SerializeField] private GenericMessagePanel m_messagePanel;
	[SerializeField] private LoadingOverlayPanel m_loadingPanel;
	[SerializeField] private UILabel m_message;

	private bool m_bQueryForRestore;
	private bool m_bInappBillingSupported;
	public string itemToBuy = string.Empty;
	private List<string> m_alreadyPurchasedItems;
    private bool manualQuery = false;
	  
	void Awake()
	{
		// Init runs once here and OnDestroy undoes it, so each panel holds one subscription per
		// event.
		Init();
		Store.Instance.Initialize();
		Store.Instance.BuyFullVersionPanel = this;
		m_alreadyPurchasedItems = new List<string>();
	}

	/// <summary>
	/// Unlike the two-argument overload, this puts the text in the panel's own label and opens the
	/// panel, first registering it with Store again.
	/// </summary>
	public void ShowMessage(string p_message)
	{
		m_message.text = p_message;
	    Store.Instance.BuyFullVersionPanel = this;
	    Store.Instance.Initialize ();
		Open();
	}
	  
	private void Init() 
	{
		// Listen to all billing events
		GoogleIABManager.billingSupportedEvent += OnBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailedEvent;
	}

	void OnDestroy()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= OnBillingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailedEvent;
	}

	public void setItemToBuy(string name)
	{
		this.itemToBuy = name;
	}

	public void BuyFullVersionCallback()
	{
		// Query results store full product ids, so itemToBuy is prefixed before the lookup; an
		// owned item shows the already-purchased notice instead of the shop.
		if (m_alreadyPurchasedItems.Contains("com.hoplite.broadsword1." + itemToBuy))
		{
			ShowMessage(Localization.Localize("title_label_purchaseItem"), Localization.Localize("title_label_promptItemAlreadyPurchased"));
			return;
		}

		ShopUI shopUi = Game.Instance.InGameUI.m_shop;
		shopUi.Open();
	}

    private void ShowConfirmation()
    {
		if (m_confirmationPanel == null)
		{
			Debug.Log("Null Confirmation Panel.");
			return;
		}
		
		if (m_confirmationPanel.ShowMessage(Localization.Localize("title_label_shop"), Localization.Localize("title_label_shopConfirmUnlockFull")))
		{
			// The handler is attached only when the panel accepts the message, and OnYesEvent
			// detaches itself, so handlers do not pile up across confirmations.
			m_confirmationPanel.OnYesEvent += OnYesEvent;
		}
    }

	private void OnYesEvent()
	{
		ShopUI shopUi = Game.Instance.InGameUI.m_shop;
		shopUi.Open();
		
		m_confirmationPanel.OnYesEvent -= OnYesEvent;
	}
	
	public void BuyCallback()
	{
		// Returns after the first failed check, which has already shown its own message.
		if (!CheckForInternet())
		{
			return;
		}
		
		if (!CheckForIabSupport())
		{
			return;
		}
	}

	private void ShowMessage(string p_title, string p_message)
	{
		if (m_messagePanel.ShowMessage(p_title, p_message, "title_button_continue"))
		{
			m_messagePanel.OnConfirmEvent += OnMessageConfirmEvent;
		}
	}

	private void OnMessageConfirmEvent()
	{
		m_messagePanel.OnConfirmEvent -= OnMessageConfirmEvent;
	}
	
	private bool CheckForInternet()
	{
		if (Utilities.CheckForInternet())
		{
			return true;
		}
		
		ShowMessage(Localization.Localize("title_label_networkConnection"), Localization.Localize("title_label_promptNoNetworkConnection"));
		
		return false;
	}
	
	private bool CheckForIabSupport()
	{
		// The flag stays false until billingSupportedEvent arrives, so calls before then report
		// billing as unavailable.
		if (!m_bInappBillingSupported)
		{
			ShowMessage(Localization.Localize("title_label_inAppBilling"), Localization.Localize("title_label_promptGpgsLogin"));
		}
		
		return m_bInappBillingSupported;
	}
	
	public void OnBillingSupportedEvent()
	{
		m_bInappBillingSupported = true;
	}
	
	public void OnBillingNotSupportedEvent(string p_string)
	{
		m_bInappBillingSupported = false;
	}
	
	private void ShowLoading(bool p_bShow)
	{
		if (m_loadingPanel)
		{
			if (p_bShow)
			{
				m_loadingPanel.Open();
			}
			else
			{
				m_loadingPanel.Close();
			}
		}
	}
	
	public void OnConsumePurchaseFailedEvent(string p_string)
	{
		ShowLoading(false);
		
		ShowMessage("Consume Item", "Item consumption failed: " + p_string);
	}
	
	public void OnConsumePurchaseSucceededEvent(GooglePurchase p_purchase)
	{
		ShowLoading(false);
		
		// The consumed product's key is reset to 0 and saved.
		PlayerPrefs.SetInt(p_purchase.productId, 0);
		PlayerPrefs.Save();

		ShowMessage("Consume Item", "Item consumed: " + p_purchase.productId);
	}
	
	public void OnPurchaseSucceededEvent()
	{
        // manualQuery hides the restore notice for the query this purchase starts; the inventory
        // handler clears it once purchases are restored.
        this.manualQuery = true;
		Store.Query();
	    ShowLoading(false);
		
		if (!m_alreadyPurchasedItems.Contains(itemToBuy))
		{
			m_alreadyPurchasedItems.Add(itemToBuy);
		}
		
		Close();
	}

	public void OnPurchaseFailedEvent()
	{
		ShowLoading(false);
	}

	public void OnQueryInventorySucceededEvent(List<GooglePurchase> p_purchase, List<GoogleSkuInfo> p_skuInfo)
	{
		// The list is rebuilt from scratch so it holds only the latest inventory.
		m_alreadyPurchasedItems.Clear();
        
	    Dictionary<string, string> savedProductNameList = new Dictionary<string, string>();
        bool purchasesRestored = false;
		// Check for previous purchases
		foreach(GooglePurchase purchase in p_purchase)
		{
			m_alreadyPurchasedItems.Add(purchase.productId);

		    // Ownership is checked with the prefix stripped from the product id, while SaveProduct
		    // gets the full id.
		    if (m_bQueryForRestore && !Store.OwnsProduct(purchase.productId.Replace("com.hoplite.broadsword1.", string.Empty)))
		    {
                Store.SaveProduct(purchase.productId);
                purchasesRestored = true;
		    }
		}

		if (m_bQueryForRestore)
		{
            if(purchasesRestored)
		    {
		        if (!manualQuery)
		        {
		            ShowMessage(Localization.Localize("title_label_restorePurchase"), Localization.Localize("title_label_promptAllpurchasesRestored"));
                }
                manualQuery = false;
		        Close();
		        ShowLoading(false);
		    }
			else
			{
				ShowLoading(false);
				// With nothing to restore, control passes to BuyCallback's internet and billing
				// checks.
				BuyCallback();
			}
		}
		
		m_bQueryForRestore = false;
	}
	
	public void OnQueryInventoryFailedEvent(string p_string)
	{
		ShowLoading(false);
		
		// The failure text depends on whether the query was a restore.
		if (m_bQueryForRestore)
		{
			ShowMessage(Localization.Localize("title_label_restorePurchase"), Localization.Localize("title_label_promptPurchaseRestorationFailed"));
		}
		else
		{
			ShowMessage(Localization.Localize("title_label_inventoryQuery"), Localization.Localize("title_label_promptInventoryQueryReenter"));
		}
		
		m_bQueryForRestore = false;
	}
}
