// Stand-in for Upsight's UpsightReward: a reward a content unit unlocks (the stand-in never raises one).
namespace com.playhaven
{
	public class UpsightReward
	{
		public int quantity;
	}
}
