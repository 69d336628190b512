public enum LevelType {
	Single,
	Group
}
