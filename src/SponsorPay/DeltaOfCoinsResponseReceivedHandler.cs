/*
 * Delegate type taking a double delta of coins and a string transaction id.
 */
namespace SponsorPay
{
	public delegate void DeltaOfCoinsResponseReceivedHandler(double deltaOfCoins, string transactionId);
}
