/// <summary>
/// Two values; unlike ButtonState, Show here is zero, Hide one.
/// </summary>
public enum EventSystemState {
	Show,
	Hide
}
