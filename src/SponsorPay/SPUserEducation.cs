/*
 * Nine education values numbered implicitly from 0 (other) to 8 (doctorate).
 */
namespace SponsorPay
{
	public enum SPUserEducation
	{
		other,
		none,
		high_school,
		in_college,
		some_college,
		associates,
		bachelors,
		masters,
		doctorate
	}
}
