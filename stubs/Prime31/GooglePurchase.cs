// Stand-in for Prime31's GooglePurchase: a purchase of the Google Play billing plugin (no signature: the stand-in passes no purchase check).
public class GooglePurchase
{
	public string productId;
	public string developerPayload;
}
