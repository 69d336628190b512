/// <summary>
/// Three entries; Start is zero and therefore the default value.
/// </summary>
public enum Panels {
	Start,
	SalonSelector,
	LevelSeelector
}
