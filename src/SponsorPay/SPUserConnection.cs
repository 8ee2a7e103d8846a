/*
 * Two connection values with implicit numbering, so wifi is 0 and three_g is 1.
 */
namespace SponsorPay
{
	public enum SPUserConnection
	{
		wifi,
		three_g
	}
}
