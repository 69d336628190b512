/// <summary>
/// Three kinds, Coin zero, Gem one, Ticket two; Coin is default.
/// </summary>
public enum GiftType {
	Coin,
	Gem,
	Ticket
}
