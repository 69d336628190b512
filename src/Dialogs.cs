/// <summary>
/// Five entries; Shop is zero and Credits four by declared order.
/// </summary>
public enum Dialogs {
	Shop,
	DifficultySelect,
	Eenergy,
	Settings,
	Credits
}
