/// <summary>
/// Five entries, from Coin at zero to Blit at four.
/// </summary>
public enum EnoughThing {
	Coin,
	Gem,
	Star,
	Crown,
	Blit
}
