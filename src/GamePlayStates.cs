/// <summary>
/// Only one member, Normal, which is therefore also the default.
/// </summary>
public enum GamePlayStates {
	Normal
}
