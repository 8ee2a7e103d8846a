/*
 * Delegate type for callbacks that take one string, closeReason, and return nothing.
 */
namespace SponsorPay
{
	public delegate void InterstitialStatusCloseHandler(string closeReason);
}
