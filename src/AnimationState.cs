/// <summary>
/// Two values; Play is zero, making it the default state.
/// </summary>
public enum AnimationState {
	Play,
	Pause
}
