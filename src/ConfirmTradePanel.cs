/*
 * Shows a confirmation dialog for one shop entry, setting what the player holds now beside what
 * they will hold after the trade, and then carries out the trade. OpenPanel copies the ShopInfo
 * and fills every label, and CompleteTrade later reads only that copy and the stored array index.
 * Cash entries go through AndroidManager's in-app request and finish in PurchaseItemResult. Other
 * entries are settled at once by ShopPanel.CompleteTrade. Both buttons are disabled as soon as a
 * trade starts.
 */
using UnityEngine;

public class ConfirmTradePanel : GuiPanel {

	/// <summary>
	/// Position of the entry in ShopPanel's list. It is passed back to ShopPanel.CompleteTrade once
	/// the trade succeeds.
	/// </summary>
	private int m_arrayIndex = 0;

	public ItemIcon m_prevPriceItem = null;
	public CustomLabel m_prevPriceNameLabel = null;
	public CustomLabel m_prevPriceNumLabel = null;

	public ItemIcon m_prevBuyItem = null;
	public CustomLabel m_prevBuyNameLabel;
	public CustomLabel m_prevBuyNumLabel;

	public ItemIcon m_afterPriceItem = null;
	public CustomLabel m_afterPriceNameLabel = null;
	public CustomLabel m_afterPriceMinusLabel = null;
	public CustomLabel m_afterPriceNumLabel = null;

	public ItemIcon m_afterBuyItem = null;
	public CustomLabel m_afterBuyNameLabel = null;
	public CustomLabel m_afterBuyPlusLabel = null;
	public CustomLabel m_afterBuyNumLabel = null;
	

	public UISprite m_discountSprite = null;
	public CustomLabel m_discountLabel = null;

	public CustomButton m_cancelButton = null;
	public CustomButton m_buyButton = null;

	/// <summary>
	/// Filled through CopyData in OpenPanel. CompleteTrade and the in-app request read from this
	/// field, not from the caller's argument.
	/// </summary>
	private ShopInfo m_shopInfo = new ShopInfo();





	public void OpenPanel(int arrayIndex, ShopInfo shopInfo) {

		

		ShowPanel();

		m_arrayIndex = arrayIndex;
		m_shopInfo.CopyData(shopInfo);

		// Current holdings of the cost item and of the bought item, used for both the before and
		// the after figures.
		int invenItemNum = UserInfo.Instance.invenData.GetNumItem(shopInfo._requireIndex);
		int buyItemNum = UserInfo.Instance.invenData.GetNumItem(shopInfo._buyIndex);

		ItemScript ips = ScriptManager.Instance.GetItemScript(shopInfo._requireIndex);
		ItemScript bis = ScriptManager.Instance.GetItemScript(shopInfo._buyIndex);



		// A discount of zero hides the badge. Any other value is shown as a script-text argument.
		if (shopInfo._discount == 0) {
			m_discountLabel.gameObject.SetActive(false);
			m_discountSprite.gameObject.SetActive(false);
		}
		else {
			m_discountLabel.gameObject.SetActive(true);
			m_discountSprite.gameObject.SetActive(true);
			
			m_discountLabel.SetTextScriptArgument(shopInfo._discount);
		}


		// Cash prices are not an inventory item, so the "before" cost row is hidden for them.
		if (shopInfo._shopCategory == ShopCategory.Cash) {
			m_prevPriceItem.SetActive(false);
			m_prevPriceNameLabel.SetActive(false);
			m_prevPriceNumLabel.SetActive(false);
		}
		else {
			
			m_prevPriceItem.SetActive(true);
			m_prevPriceNameLabel.SetActive(true);
			m_prevPriceNumLabel.SetActive(true);
			
			
			m_prevPriceItem.SetIcon(shopInfo._requireIndex, 0 ,null);
			m_prevPriceNameLabel.SetTextArgument("{0}", ips._itemName);
			m_prevPriceNumLabel.SetTextArgument("{0}", Util.ThousandComma(invenItemNum));
		}

		m_prevBuyItem.SetIcon(shopInfo._buyIndex, 0, null);
		m_prevBuyNameLabel.SetTextArgument("{0}", bis._itemName);
		m_prevBuyNumLabel.SetTextArgument("{0}", Util.ThousandComma(buyItemNum));

		m_afterPriceItem.SetIcon(shopInfo._requireIndex, 0 , null);
		m_afterPriceNameLabel.SetText(ips._itemName);

		m_buyButton.SetEnable(true);
		m_cancelButton.SetEnable(true);

        // Applies the discount percentage as a float and passes it to Util.Upper. For example, a
        // cost of 250 at a 10 percent discount gives 250 * 90 * 0.01 = 225.
        int price = Util.Upper(shopInfo._requireNum * (100 - shopInfo._discount) * 0.01f);

		if (shopInfo._shopCategory == ShopCategory.Cash) {

			// When in-app purchasing is unavailable, the result popup reports failure and the buy
			// button is disabled, but the panel stays open so it can still be cancelled.
			if (!UserInfo.Instance.enableInapp) {
				ShopPanel.Instance.m_resultPanel.SetActive(true, "InappResult", "InappFail");
				ShopPanel.Instance.m_resultPanel.SetEnableButton(true);
				m_buyButton.SetEnable(false);
			}

			// Cash entries show the store price from _price in both after-price labels instead of
			// a computed balance.
			m_afterPriceMinusLabel.SetTextArgument("-{0}", shopInfo._price);
			m_afterPriceNumLabel.SetTextArgument("-{0}", shopInfo._price);
		}
		else {
			m_afterPriceMinusLabel.SetTextArgument("-{0}", Util.ThousandComma(price));
			// The remaining balance is holdings minus the discounted price, so it can be negative.
			// For example, 100 held with 225 due shows -125.
			m_afterPriceNumLabel.SetTextArgument("{0}", Util.ThousandComma(invenItemNum - price));
		}

		m_afterBuyItem.SetIcon(shopInfo._buyIndex, 0 , null);
		m_afterBuyNameLabel.SetText(bis._itemName);
		m_afterBuyPlusLabel.SetTextArgument("+{0}", Util.ThousandComma(shopInfo._buyNum));
		m_afterBuyNumLabel.SetTextArgument("{0}", Util.ThousandComma(buyItemNum + shopInfo._buyNum));


	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
	}


	/// <summary>
	/// Called by the buy button. It disables both buttons first and then branches on the category
	/// of the stored copy.
	/// </summary>
	void CompleteTrade() {
		m_buyButton.SetEnable(false);
		m_cancelButton.SetEnable(false);

		if (m_shopInfo._shopCategory == ShopCategory.Cash) {

			// Opens a wait overlay, which PurchaseItemResult closes when the store calls back.
			WaitPanel.Instance.OpenPanel("WaitResponse");
			AndroidManager.Instance.RequestInapp(m_shopInfo._productId, PurchaseItemResult);
		
		}
		else {
			// Non-cash trades are refused with a popup if the bought item cannot be added to the
			// inventory. In that case the buttons stay disabled and the panel stays open.
			if (!UserInfo.Instance.invenData.IsEnableGainItem(m_shopInfo._buyIndex)) {
				PopupInfo.Instance.SetTextIndex("NoInvenNum");
				return ;
			}


			ShopPanel.Instance.CompleteTrade(m_arrayIndex);
			ClosePanel();
		}
	}

	void CancelTrade() {
		ClosePanel();
	}
	
	/// <summary>
	/// Callback for the in-app request. On success ShopPanel completes the trade at the stored
	/// index. In either case a result popup is shown and the confirm panel registered on ShopPanel
	/// is closed.
	/// </summary>
	void PurchaseItemResult(bool result) {
		
		WaitPanel.Instance.ClosePanel();
		
		m_buyButton.SetEnable(false);
		m_buyButton.SetEnable(false);
		
		if (result) {
			ShopPanel.Instance.m_resultPanel.SetActive(true, "InappResult", "PurchaseItemSuccess");
			ShopPanel.Instance.m_resultPanel.SetEnableButton(true);
			
			ShopPanel.Instance.CompleteTrade(m_arrayIndex);
		}
		else {
			ShopPanel.Instance.m_resultPanel.SetActive(true, "InappResult", "PurchaseItemFail");
			ShopPanel.Instance.m_resultPanel.SetEnableButton(true);
			
			
		}
		
		ShopPanel.Instance.m_comfirmPanel.ClosePanel();
	}
}
