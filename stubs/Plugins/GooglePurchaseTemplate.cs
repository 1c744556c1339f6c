// Stand-in for the billing plug-in: a purchase not yet consumed (the stand-in never makes one).
public class GooglePurchaseTemplate
{
	public string SKU;
}
