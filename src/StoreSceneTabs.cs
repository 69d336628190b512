/// <summary>
/// Four tabs; Casset is zero and Ticket three by declared order.
/// </summary>
public enum StoreSceneTabs {
	Casset,
	Coin,
	Gem,
	Ticket
}
