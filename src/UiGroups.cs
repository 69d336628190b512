/// <summary>
/// Eight groups; None is zero and Toturial seven by declared order.
/// </summary>
public enum UiGroups {
	None,
	General,
	MainGame,
	MainScene,
	Toturial1Animation,
	Alerts,
	HeaderStatus,
	Toturial
}
