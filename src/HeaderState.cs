/// <summary>
/// Two values; Hide is zero, so the default value is Hide.
/// </summary>
public enum HeaderState {
	Hide,
	Show
}
