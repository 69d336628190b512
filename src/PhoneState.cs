/// <summary>
/// Three values; None is zero and thus the default value.
/// </summary>
public enum PhoneState {

	None,
	PageI,
	PageII
}
