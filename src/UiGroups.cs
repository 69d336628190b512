public enum UiGroups {
	None,
	General
}
