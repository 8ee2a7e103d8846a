// Stand-in for the SponsorPay SDK's SuccessfulCurrencyResponse: the type the game's currency delegate names; nothing is read from it.
namespace SponsorPay
{
	public class SuccessfulCurrencyResponse
	{
	}
}
