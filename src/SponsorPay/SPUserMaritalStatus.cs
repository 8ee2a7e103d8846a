/*
 * Five marital status values numbered implicitly from 0 (single) to 4 (engaged).
 */
namespace SponsorPay
{
	public enum SPUserMaritalStatus
	{
		single,
		relationship,
		married,
		divorced,
		engaged
	}
}
