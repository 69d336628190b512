/// <summary>
/// Four values; None is zero, so an unset requisite reads None.
/// </summary>
public enum LevelRequisite {
	None,
	Star,
	Crown,
	Coin
}
