/// <summary>
/// Fixed display strings that name the reward kinds: coin collection and the first three places.
/// </summary>
public static class RewardDescriptors {
    public static readonly string CoinCollect = "Coin Collect";
    public static readonly string FirstPlace = "First Place";
    public static readonly string SecondPlace = "Second Place";
    public static readonly string ThirdPlace = "Third Place";
}
