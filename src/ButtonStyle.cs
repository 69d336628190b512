/// <summary>
/// Two styles, Back zero and Pause one; Back is the default.
/// </summary>
public enum ButtonStyle {
	Back,
	Pause
}
