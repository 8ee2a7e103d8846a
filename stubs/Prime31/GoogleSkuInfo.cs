// Stand-in for Prime31's GoogleSkuInfo: the product details the Google Play billing plugin returns.
public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
	public string description;
	public string priceCurrencyCode;
}
