/*
 * Delegate type for callbacks that take one RequestError and return nothing.
 */
namespace SponsorPay
{
	public delegate void ErrorHandler(RequestError error);
}
