/*
 * Delegate type for callbacks that take one bool, offersAvailable, and return nothing.
 */
namespace SponsorPay
{
	public delegate void BrandEngageRequestResponseReceivedHandler(bool offersAvailable);
}
