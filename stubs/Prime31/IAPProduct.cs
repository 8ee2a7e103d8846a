// Stand-in for Prime31's IAP combo product, as the game's billing services build it: id, title, price, description and currency.
public class IAPProduct
{
	public string productId;
	public string title;
	public string price;
	public string description;
	public string currencyCode;
	public string currencySymbol;

	public IAPProduct(GoogleSkuInfo info)
		: this(info.productId, info.title, info.price, info.description, info.priceCurrencyCode, string.Empty)
	{
	}

	public IAPProduct(string productId, string title, string price, string description, string currencyCode, string currencySymbol)
	{
		this.productId = productId;
		this.title = title;
		this.price = price;
		this.description = description;
		this.currencyCode = currencyCode;
		this.currencySymbol = currencySymbol;
	}
}
