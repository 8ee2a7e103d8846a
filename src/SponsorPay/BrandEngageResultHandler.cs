/*
 * Delegate type for callbacks that take one string message and return nothing.
 */
namespace SponsorPay
{
	public delegate void BrandEngageResultHandler(string message);
}
