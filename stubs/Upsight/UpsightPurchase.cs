// Stand-in for Upsight's UpsightPurchase: the product a content unit asks to sell (the stand-in never raises one).
namespace com.playhaven
{
	public class UpsightPurchase
	{
		public string productIdentifier;
	}
}
