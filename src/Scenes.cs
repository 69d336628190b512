/// <summary>
/// Four entries in declared order; Loader is zero, Store three.
/// </summary>
public enum Scenes {
	Loader,
	Menu,
	GamePlay,
	Store
}
