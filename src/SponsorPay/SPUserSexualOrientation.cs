/*
 * Four orientation values numbered implicitly from 0 (straight) to 3 (unknown).
 */
namespace SponsorPay
{
	public enum SPUserSexualOrientation
	{
		straight,
		bisexual,
		gay,
		unknown
	}
}
