/// <summary>
/// Two values with Off as zero, so the default is Off.
/// </summary>
public enum EventPower {
	Off,
	On
}
