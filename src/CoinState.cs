/// <summary>
/// Three values; Hide is zero, so default(CoinState) is Hide.
/// </summary>
public enum CoinState {
	Hide,
	ShowPanel,
	ShowShop
}
