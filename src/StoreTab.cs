/// <summary>
/// Three tabs: Coin zero, Blit one, Gem two, Coin by default.
/// </summary>
public enum StoreTab {
	Coin,
	Blit,
	Gem,
}
