/*
 * Three gender values with explicit numbers 0, 1 and 2, in declaration order.
 */
namespace SponsorPay
{
	public enum SPUserGender
	{
		male = 0,
		female = 1,
		other = 2
	}
}
