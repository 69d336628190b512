/// <summary>
/// Two values; Left is zero and Right one, Left by default.
/// </summary>
public enum Positions {
	Left,
	Right
}
