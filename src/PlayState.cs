/// <summary>
/// Two values; Play is zero, Stop one, Play by default.
/// </summary>
public enum PlayState {
	Play,
	Stop
}
