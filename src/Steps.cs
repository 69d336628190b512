/// <summary>
/// Only one member, Step1, which is also the default value.
/// </summary>
public enum Steps {
	Step1
}
