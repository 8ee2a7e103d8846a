/*
 * Delegate type for callbacks that take one SuccessfulCurrencyResponse and return nothing.
 */
namespace SponsorPay
{
	public delegate void SuccessfulCurrencyResponseReceivedHandler(SuccessfulCurrencyResponse response);
}
