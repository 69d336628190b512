/// <summary>
/// Two award kinds; Heart is zero and so the default value.
/// </summary>
public enum AwardType {
	Heart,
	Coin
}
