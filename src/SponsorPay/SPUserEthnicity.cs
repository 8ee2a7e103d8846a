/*
 * Nine ethnicity values numbered implicitly from 0 (asian) to 8 (other).
 */
namespace SponsorPay
{
	public enum SPUserEthnicity
	{
		asian,
		black,
		hispanic,
		indian,
		middle_eastern,
		native_american,
		pacific_islander,
		white,
		other
	}
}
