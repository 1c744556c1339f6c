// Stand-in for the billing plug-in: the store's products and the player's unconsumed purchases.
using System.Collections.Generic;

public class AndroidInventory
{
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
}
