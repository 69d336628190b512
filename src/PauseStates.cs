/// <summary>
/// Four values; MenuPause is zero, LearnPage three by declared order.
/// </summary>
public enum PauseStates {
	MenuPause,
	PayCoin,
	ShowTapsell,
	LearnPage
}
