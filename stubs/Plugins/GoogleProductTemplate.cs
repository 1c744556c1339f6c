// Stand-in for the billing plug-in: a product of the store; there is no store to give a description or a price, so both stay empty.
public class GoogleProductTemplate
{
	public string SKU;
	public string Description = string.Empty;
	public string LocalizedPrice = string.Empty;

	public GoogleProductTemplate(string sku)
	{
		SKU = sku;
	}
}
