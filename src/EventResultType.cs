// An event's result: the value of each star result is its star count; the others earn no stars and rank below OneStar.
public enum EventResultType
{
	TwoFailed = -2,
	Runnerup = -1,
	None = 0,
	OneStar = 1,
	TwoStar = 2,
	ThreeStar = 3
}
