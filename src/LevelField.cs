/// <summary>
/// Two values; Normal is zero and Concert one, Normal by default.
/// </summary>
public enum LevelField {
	Normal,
	Concert
}
