// Stand-in for the SponsorPay SDK's RequestError: the type the game's ErrorHandler delegate names; nothing is read from it.
namespace SponsorPay
{
	public class RequestError
	{
	}
}
