/// <summary>
/// Three values, Coin first, so an unset field defaults to Coin.
/// </summary>
public enum AdForThing {
	Coin,
	Blit,
	TryAgain
}
