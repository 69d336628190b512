/// <summary>
/// Two values, Open zero and Close one; Open is the default.
/// </summary>
public enum PardeState {
	Open,
	Close
}
