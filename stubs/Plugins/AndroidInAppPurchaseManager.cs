// Stand-in for the billing plug-in: the store is there and offers the game's products (CashPruductIndex), but every purchase answers unpaid.
using System;

public class AndroidInAppPurchaseManager
{
	const int RESPONSE_OK = 0;
	const int RESPONSE_USER_CANCELED = 1;

	static AndroidInAppPurchaseManager instance;

	public static AndroidInAppPurchaseManager Client
	{
		get
		{
			if (instance == null)
			{
				instance = new AndroidInAppPurchaseManager();
			}
			return instance;
		}
	}

	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	public event Action<BillingResult> ActionBillingSetupFinished;
	public event Action<BillingResult> ActionProductPurchased;

	AndroidInventory m_inventory = new AndroidInventory();

	public AndroidInventory Inventory
	{
		get { return m_inventory; }
	}

	public void Connect()
	{
		if (ActionBillingSetupFinished != null)
		{
			ActionBillingSetupFinished(new BillingResult(RESPONSE_OK));
		}
	}

	public void RetrieveProducDetails()
	{
		m_inventory.Products.Clear();
		for (CashPruductIndex i = 0; i < CashPruductIndex.Max; ++i)
		{
			m_inventory.Products.Add(new GoogleProductTemplate(i.ToString()));
		}

		if (ActionRetrieveProducsFinished != null)
		{
			ActionRetrieveProducsFinished(new BillingResult(RESPONSE_OK));
		}
	}

	/// <summary>
	/// Every purchase answers code 1, user cancelled in the store's billing codes, whatever the
	/// sku, and adds nothing to Inventory.Purchases; the real plug-in opens the store's purchase
	/// flow.
	/// </summary>
	public void Purchase(string sku)
	{
		if (ActionProductPurchased != null)
		{
			ActionProductPurchased(new BillingResult(RESPONSE_USER_CANCELED));
		}
	}

	public void Consume(string sku)
	{
		m_inventory.Purchases.RemoveAll(purchase => purchase.SKU == sku);
	}
}
