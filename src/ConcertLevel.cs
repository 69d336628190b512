/// <summary>
/// Two values, Easy zero and Hard one; Easy is the default.
/// </summary>
public enum ConcertLevel {
	
	Easy,
	Hard

}
