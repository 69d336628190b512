/// <summary>
/// Three entries whose ordinals follow declared order, Player being zero.
/// </summary>
public enum Characters {
	Player,
	ManagerMan,
	Girl
}
