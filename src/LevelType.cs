/// <summary>
/// Solo is an alias of Single, both zero; Group one, Encour two.
/// </summary>
public enum LevelType {
	Single,
	Group,
	Encour,
	Solo = Single
}
