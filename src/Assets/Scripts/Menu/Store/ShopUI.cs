/*
 * Drives the in-game store screen for twelve purchasable items, each identified by a short id, a
 * widget slot 0 to 11 and a confirmation text. A buy button stores the slot and id, asks for
 * confirmation, and on "yes" calls Store.Purchase behind a loading overlay. Opening the screen
 * blanks the prices, and once the open animation completes it queries the billing inventory. The
 * query result fills in names and prices, records already-owned product ids, and during a restore
 * saves owned products locally. The billing plugin's static events feed the handlers. The loading
 * overlay, message panel and confirmation panel are shared by every flow.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShopUI : UI
{
    [SerializeField]
    private List<UILabel> m_storeItemLabels = null;

    [SerializeField]
    private UI m_titleUI = null;

    [SerializeField]
    private GameObject m_resetButton = null;

    [SerializeField]
    private LoadingOverlayPanel m_loadingPanel = null;

    [SerializeField]
    private GenericMessagePanel m_messagePanel = null;

    [SerializeField]
    private GenericConfirmationPanel m_confirmationPanel = null;

    private List<GameObject> m_storeWidgets;
    private bool m_bQueryForRestore = false;
    private bool m_bInappBillingSupported = false;

    private int m_itemWidgetIndex = -1;
    private string m_itemId = string.Empty;

    /// <summary>
    /// Full product ids (prefix plus short id) returned by inventory queries and successful
    /// purchases; BuyCallback checks it to refuse a repeat purchase.
    /// </summary>
    private List<string> m_alreadyPurchasedItems;

    private bool m_bOpenedFromMultiplayer;
    private MultiplayerMatchSettingsUI m_multiplayerMatchSetttingsUI;

    /// <summary>
    /// Counts successful purchases for this object's lifetime; from the third one on, every further
    /// success logs the "Bought/All" analytics event.
    /// </summary>
    private int m_analyticsPurchaseCounter;

    private void Awake()
    {
        // Store widget p is m_widgets[p + 1], so m_widgets needs at least 13 entries. The slot
        // numbers used by the callbacks, ShowConfirmation, UpdateUI and the query handler all
        // index this list.
        Store.Instance.Initialize();
        m_storeWidgets = new List<GameObject>();
        m_storeWidgets.Add(m_widgets[1]);
        m_storeWidgets.Add(m_widgets[2]);
        m_storeWidgets.Add(m_widgets[3]);
        m_storeWidgets.Add(m_widgets[4]);
        m_storeWidgets.Add(m_widgets[5]);
        m_storeWidgets.Add(m_widgets[6]);
        m_storeWidgets.Add(m_widgets[7]);
        m_storeWidgets.Add(m_widgets[8]);
        m_storeWidgets.Add(m_widgets[9]);
        m_storeWidgets.Add(m_widgets[10]);
        m_storeWidgets.Add(m_widgets[11]);
        m_storeWidgets.Add(m_widgets[12]);
        m_alreadyPurchasedItems = new List<string>();
        m_analyticsPurchaseCounter = 0;

        // These static subscriptions are undone in OnDestroy so a destroyed shop receives no
        // further billing callbacks. Purchase success and failure handlers are not subscribed
        // here; they are public, and OnOpen registers this object as Store.Instance.ShopUI.
        GoogleIABManager.billingSupportedEvent += OnBillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailedEvent;
    }

    private void OnDestroy()
    {
        GoogleIABManager.billingSupportedEvent -= OnBillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailedEvent;
    }

    public void OpenFromMultiplayer(MultiplayerMatchSettingsUI p_ui)
    {
        Open();
        // OnOpen resets this flag to false, so it is set only after Open() returns.
        m_bOpenedFromMultiplayer = true;
        m_multiplayerMatchSetttingsUI = p_ui;
    }

    public UIScrollBar m_scrollBar; 
    #region Callbacks
    /// <summary>
    /// Each buy callback follows the same pattern: pass the guards, remember slot and short id
    /// through UpdateInfoForWidget, then ask for confirmation. The slot must match the id's
    /// position in UpdateUI and the text chosen in ShowConfirmation.
    /// </summary>
    public void UnlockTechCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(0, "tech");
        ShowConfirmation();
    }

    public void UnlockSpainCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(1, "spain");
        ShowConfirmation();
    }

    public void UnlockHapsburgCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(2, "hapsburgs");
        ShowConfirmation();
    }

    public void BuyFullVersionCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(3, "fullversion");
        ShowConfirmation();
    }

    public void BuyHeavyInfantryCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(4, "heavyinfantry");
        ShowConfirmation();
    }

    public void BuyMoorArcherCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(5, "moorarcher");
        ShowConfirmation();
    }

    public void BuyBatteringRamCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(6, "batteringram");
        ShowConfirmation();
    }

    public void BuyFacingHillsCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(7, "facinghills");
        ShowConfirmation();
    }

    public void BuyAmbushCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(8, "ambush");
        ShowConfirmation();
    }

    public void BuyLightInfantryCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(9, "lightinfantry");
        ShowConfirmation();
    }

    public void BuyCrossbowmanCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(10, "crossbowman");
        ShowConfirmation();
    }

    public void BuyMountedArcherCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        UpdateInfoForWidget(11, "mountedarcher");
        ShowConfirmation();
    }

    /// <summary>
    /// Picks the localized prompt from m_itemWidgetIndex. Any index outside 0 to 11 falls back to
    /// "Continue?".
    /// </summary>
    private void ShowConfirmation()
    {
        if (m_confirmationPanel == null)
        {
            Debug.Log("Null Confirmation Panel.");
            return;
        }

        string l_confirmationString = "Continue?";

        if (m_itemWidgetIndex == 0)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockTech");
        }
        else if (m_itemWidgetIndex == 1)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockSpain");
        }
        else if (m_itemWidgetIndex == 2)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockHapsburg");
        }
        else if (m_itemWidgetIndex == 3)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockFull");
        }
        else if (m_itemWidgetIndex == 4)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockHeavyInfantry");
        }
        else if (m_itemWidgetIndex == 5)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockMoorArcher");
        }
        else if (m_itemWidgetIndex == 6)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockBatteringRam");
        }
        else if (m_itemWidgetIndex == 7)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockFacingHills");
        }
        else if (m_itemWidgetIndex == 8)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockAmbush");
        }
        else if (m_itemWidgetIndex == 9)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockLightInfantry");
        }
        else if (m_itemWidgetIndex == 10)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockCrossbowman");
        }
        else if (m_itemWidgetIndex == 11)
        {
            l_confirmationString = Localization.Localize("title_label_shopConfirmUnlockMountedArcher");
        }
        else
        {
            l_confirmationString = "Continue?";
        }

        // The handler is attached only when the panel reports it showed the message, so a refused
        // show cannot later trigger a purchase.
        if (m_confirmationPanel.ShowMessage(Localization.Localize("title_label_shop"), l_confirmationString))
        {
            m_confirmationPanel.OnYesEvent += OnYesEvent;
        }
    }

    private void OnYesEvent()
    {
        // The handler detaches itself after buying, so one confirmation yields exactly one
        // purchase attempt.
        BuyCallback();
        m_confirmationPanel.OnYesEvent -= OnYesEvent;
    }

    private bool CheckForIabSupport()
    {
        return true;
    }

    private bool CheckForInternet()
    {
        return true;
    }

    public void BuyCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        // m_alreadyPurchasedItems holds full product ids, so the short m_itemId is prefixed here.
        // Store.Purchase below receives the short id.
        if (m_alreadyPurchasedItems.Contains("com.hoplite.broadsword1." + m_itemId))
        {
            ShowMessage(Localization.Localize("title_label_purchaseItem"), Localization.Localize("title_label_promptItemAlreadyPurchased"));
            return;
        }


        // The overlay stays up until OnPurchaseSucceededEvent or OnPurchaseFailedEvent hides it.
        ShowLoading(true);
        Store.Purchase(m_itemId);
    }

    public void ResetCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        ShowLoading(true);
        // Only the first owned product among these four is consumed per call. Clearing several
        // owned products takes repeated presses, each finished by OnConsumePurchaseSucceededEvent.
        // If none are owned, the overlay is closed at once.
        if (Store.OwnsProduct("tech"))
        {
            Store.Consume("tech");
        }
        else if (Store.OwnsProduct("spain"))
        {
            Store.Consume("spain");
        }
        else if (Store.OwnsProduct("hapsburgs"))
        {
            Store.Consume("hapsburgs");
        }
        else if (Store.OwnsProduct("fullversion"))
        {
            Store.Consume("fullversion");
        }
        else
        {
            ShowLoading(false);
        }
    }

    public void RestoreCallback()
    {
        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }

        
        ShowLoading(true);
        // Set before Query so the inventory handlers know this query is a restore. Both the
        // success and the failure handler reset it.
        m_bQueryForRestore = true;
        Store.Query();
    }
    #endregion

    private void UpdateInfoForWidget(int p_index, string p_id)
    {
        // A negative index leaves the current selection unchanged. UpdateUI relies on this, since
        // m_itemWidgetIndex starts at -1.
        if (p_index < 0)
        {
            return;
        }

        m_itemWidgetIndex = p_index;
        m_itemId = p_id;
    }

    public void closeStore()
    {
        Close();
        // Also closes the pause panel of the in-game UI, returning straight to gameplay.
        Game.Instance.InGameUI.m_pausePanel.Close();
    }

    public void OnBackCallback()
    {

        Close();

        if (m_bOpenedFromMultiplayer)
        {
            if (m_multiplayerMatchSetttingsUI != null)
            {
                m_multiplayerMatchSetttingsUI.ShopCloseCallback();
            }
        }
        else
        {
            // Shops tagged "in-gameShop" do not return to the title screen.
            if (tag != "in-gameShop")
            {
                //timer used to elimanate shock effect of showing the new widgets after the old one has closed
                Invoke("OpenTitle", m_titleUI.m_closeDuration + 0.1f);
            }
        }
    }

    private void OpenTitle()
    {
        if (m_titleUI)
        {
            m_titleUI.Open();
        }
    }

    /// <summary>
    /// An owned item's widget is disabled and its price label replaced by the localized "Purchased"
    /// text. An unowned item's widget is only re-enabled; its label is left as it is.
    /// </summary>
    private void UpdateButton(int p_index, string p_itemId)
    {
        if (Store.OwnsProduct(p_itemId))
        {
            DisableWidget(m_storeWidgets[p_index]);
            UpdatePrice(p_index, Localization.Localize("game_label_Purchased"));
        }
        else
        {
            EnableWidget(m_storeWidgets[p_index]);
        }
    }

    private void UpdatePrice(int p_index, string p_key, Dictionary<string, string> p_skuDict)
    {
        // Looks up the full product id in the SKU-to-price map; items missing from the query
        // result keep their current label.
        if (!p_skuDict.ContainsKey("com.hoplite.broadsword1." + p_key))
        {
            Debug.Log("Key " + p_key + " not found.");
            return;
        }
        UpdatePrice(p_index, p_skuDict["com.hoplite.broadsword1." + p_key]);
    }

    private void UpdateName(int p_index, string p_key, Dictionary<string, string> p_skuDict)
    {
        if (!p_skuDict.ContainsKey("com.hoplite.broadsword1." + p_key))
        {
            Debug.Log("Key " + p_key + " not found.");
            return;
        }

        // Cuts the title at its first "(", so "Spain (Game)" becomes "Spain " with its trailing
        // space kept. Names go to m_storeItemLabels, a separate list from the widgets.
        string title = p_skuDict["com.hoplite.broadsword1." + p_key];
        int index = title.IndexOf("(");
        if (index > -1)
        {
            title = title.Remove(index, title.Length - index);
        }
        Debug.Log("Store Item Name Updated: " + title);
        m_storeItemLabels[p_index].text = title;
    }

    private void UpdatePrice(int p_index, string p_price)
    {
        // Each store widget must have a direct child named "Lbl" that carries a UILabel; otherwise
        // this throws.
        m_storeWidgets[p_index].transform.Find("Lbl").GetComponent<UILabel>().text = p_price;
    }

    private void UpdateUI()
    {
        UpdateButton(0, "tech");
        UpdateButton(1, "spain");
        UpdateButton(2, "hapsburgs");
        UpdateButton(3, "fullversion");
        UpdateButton(4, "heavyinfantry");
        UpdateButton(5, "moorarcher");
        UpdateButton(6, "batteringram");
        UpdateButton(7, "facinghills");
        UpdateButton(8, "ambush");
        UpdateButton(9, "lightinfantry");
        UpdateButton(10, "crossbowman");
        UpdateButton(11, "mountedarcher");
        UpdateInfoForWidget(m_itemWidgetIndex, m_itemId);
    }

    public override void OnOpenComplete()
    {
        base.OnOpenComplete();

        if (!CheckForInternet())
        {
            return;
        }
        if (!CheckForIabSupport())
        {
            return;
        }
        // The inventory query starts only after the open animation finishes. Its handlers close
        // the overlay again.
        ShowLoading(true);
        Store.Query();
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        m_bOpenedFromMultiplayer = false;

        Store.Instance.Initialize();
        // Registers this panel with the store singleton.
        Store.Instance.ShopUI = this;

        // UpdateUI runs before the prices are blanked. The "----" placeholders therefore also
        // overwrite the "Purchased" labels until the query result calls UpdateUI again.
        UpdateUI();

        UpdatePrice(0, "----");
        UpdatePrice(1, "----");
        UpdatePrice(2, "----");
        UpdatePrice(3, "----");
        UpdatePrice(4, "----");
        UpdatePrice(5, "----");
        UpdatePrice(6, "----");
        UpdatePrice(7, "----");
        UpdatePrice(8, "----");
        UpdatePrice(9, "----");
        UpdatePrice(10, "----");
        UpdatePrice(11, "----");

        m_resetButton.SetActive(false);


        Analytics.Instance.LogScreen("Shop");
    }

    #region GoogleIAB event listeners

    public void OnBillingSupportedEvent()
    {
        m_bInappBillingSupported = true;
    }

    public void OnBillingNotSupportedEvent(string p_string)
    {
        m_bInappBillingSupported = false;
    }

    public void OnPurchaseSucceededEvent(GooglePurchase p_purchase)
    {
        ShowLoading(false);

        // The id is added only if absent, so repeated success events leave a single entry.
        if (!m_alreadyPurchasedItems.Contains(p_purchase.productId))
        {
            m_alreadyPurchasedItems.Add(p_purchase.productId);
        }
        UpdateUI();


        m_analyticsPurchaseCounter++;

        if(m_analyticsPurchaseCounter >= 3)
        {
            Analytics.Instance.LogEvent(new EventHitBuilder()
                .SetEventCategory("Store")
                .SetEventAction("Bought")
                .SetEventLabel("All"));
        }

        // The in-game shop closes itself, and the pause panel, after a successful purchase.
        if (tag == "in-gameShop")
        {
            closeStore();
        }
    }

    public void OnPurchaseFailedEvent()
    {
        ShowLoading(false);
    }

    public void OnQueryInventorySucceededEvent(List<GooglePurchase> p_purchase, List<GoogleSkuInfo> p_skuInfo)
    {
        // The owned list is rebuilt from scratch on every successful query.
        m_alreadyPurchasedItems.Clear();

        Dictionary<string, string> titles = new Dictionary<string, string>();
        Dictionary<string, string> prices = new Dictionary<string, string>();
        print("SKU COUNT: " + p_skuInfo.Count);

        foreach (GoogleSkuInfo skuInfo in p_skuInfo)
        {
            print("Title: " + skuInfo.title + "\nDescription: " + skuInfo.description + "\nPrice: " + skuInfo.price + "\nID: " + skuInfo.productId);
            // Dictionary.Add throws on a repeated key, so the productIds in p_skuInfo must be
            // unique.
            titles.Add(skuInfo.productId, skuInfo.title);
            prices.Add(skuInfo.productId, skuInfo.price);
        }
        UpdateName(0, "tech", titles);
        UpdateName(1, "spain", titles);
        UpdateName(2, "hapsburgs", titles);
        UpdateName(3, "fullversion", titles);
        UpdateName(4, "heavyinfantry", titles);
        UpdateName(5, "moorarcher", titles);
        UpdateName(6, "batteringram", titles);
        UpdateName(7, "facinghills", titles);
        UpdateName(8, "ambush", titles);
        UpdateName(9, "lightinfantry", titles);
        UpdateName(10, "crossbowman", titles);
        UpdateName(11, "mountedarcher", titles);

        UpdatePrice(0, "tech", prices);
        UpdatePrice(1, "spain", prices);
        UpdatePrice(2, "hapsburgs", prices);
        UpdatePrice(3, "fullversion", prices);
        UpdatePrice(4, "heavyinfantry", prices);
        UpdatePrice(5, "moorarcher", prices);
        UpdatePrice(6, "batteringram", prices);
        UpdatePrice(7, "facinghills", prices);
        UpdatePrice(8, "ambush", prices);
        UpdatePrice(9, "lightinfantry", prices);
        UpdatePrice(10, "crossbowman", prices);
        UpdatePrice(11, "mountedarcher", prices);

        MonoBehaviour.print("PRICE UPDATED");

        bool bRestoredSomething = false;
        foreach (GooglePurchase item in p_purchase)
        {
            m_alreadyPurchasedItems.Add(item.productId);

            // During a restore, a purchase the store does not yet own locally is saved.
            // OwnsProduct takes the short id, with the prefix stripped, while SaveProduct receives
            // the full id.
            if (m_bQueryForRestore &&
                !Store.OwnsProduct(item.productId.Replace("com.hoplite.broadsword1.", string.Empty)))
            {
                Store.SaveProduct(item.productId);
                bRestoredSomething = true;
            }
        }

        // The restore message appears only while the shop is open.
        if (m_bQueryForRestore && m_isOpen)
        {
            if (bRestoredSomething)
            {
                ShowMessage(Localization.Localize("title_label_restorePurchase"), Localization.Localize("title_label_promptAllpurchasesRestored"));
            }

            else
            {
                ShowMessage(Localization.Localize("title_label_restorePurchase"), Localization.Localize("title_label_promptAllpurchasesRestored"));
            }
        }

        m_bQueryForRestore = false;
        ShowLoading(false);

        // Runs after the prices are set, so owned items end up labelled "Purchased" instead of
        // showing a price.
        UpdateUI();
    }

    public void OnQueryInventoryFailedEvent(string p_string)
    {
        ShowLoading(false);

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

    public void OnConsumePurchaseSucceededEvent(GooglePurchase p_purchase)
    {
        ShowLoading(false);
        m_alreadyPurchasedItems.Remove(p_purchase.productId);

        // Sets the PlayerPrefs entry keyed by the full product id to 0, then saves it to disk
        // immediately.
        PlayerPrefs.SetInt(p_purchase.productId, 0);
        PlayerPrefs.Save();
        UpdateUI();

        ShowMessage("Consume Item", "Item consumed: " + p_purchase.productId);
    }

    public void OnConsumePurchaseFailedEvent(string p_string)
    {
        ShowLoading(false);
        ShowMessage("Consume Item", "Item consumption failed: " + p_string);
    }
    #endregion

    #region Message Panel
    private void ShowMessage(string p_title, string p_message)
    {
        // Attaches the confirm handler only when the panel accepts the message. The handler
        // detaches itself, so each shown message adds at most one subscription.
        if (m_messagePanel.ShowMessage(p_title, p_message, "title_button_continue"))
        {
            m_messagePanel.OnConfirmEvent += OnMessageConfirmEvent;
        }
    }

    private void OnMessageConfirmEvent()
    {
        Debug.Log("CONFIRM");
        m_messagePanel.OnConfirmEvent -= OnMessageConfirmEvent;
    }

    #endregion


    #region Loading panel

    /// <summary>
    /// Null-safe: with no overlay assigned, every flow simply runs without one.
    /// </summary>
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
    #endregion

    #region Controller Input
    protected override void OnUpButton()
    {
        base.OnUpButton();
        // The list scrolls only while the scrollbar's foreground is visible, that is, when the
        // content overflows.
        if(m_scrollBar.foreground.alpha > 0)
        {
            Scroll();
        }
    }

    protected override void OnDownButton()
    {
        base.OnDownButton();
        if (m_scrollBar.foreground.alpha > 0)
        {
            Scroll();
        }
    }

    protected override void OnL2Button()
    {
        base.OnUpButton();
        if (m_scrollBar.foreground.alpha > 0)
        {
            Scroll();
        }
    }

    protected override void OnR2Button()
    {
        base.OnDownButton();
        if (m_scrollBar.foreground.alpha > 0)
        {
            Scroll();
        }
    }

    /// <summary>
    /// The right and left buttons reuse the up and down behaviour, including the scroll step.
    /// </summary>
    protected override void OnRightButton()
    {
        OnUpButton();
    }

    protected override void OnLeftButton()
    {
        OnDownButton();
    }

    private void Scroll()
    {
        // Maps the selected index to a scroll position in quarter bar-sizes. For example, with
        // index 2 and barSize 0.4, this gives 2 × 0.4 / 4 = 0.2.
        float value = m_selectIndex * m_scrollBar.barSize / 4;
        m_scrollBar.scrollValue = value;
    }

    private void ScrollUp()
    {
        m_scrollBar.scrollValue -= m_scrollBar.barSize / 4;
    }
    #endregion Controller Input
}
