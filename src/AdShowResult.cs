/// <summary>
/// Four outcomes; Failed is zero and therefore the default value.
/// </summary>
public enum AdShowResult {
	Failed,
	CancelledByUser,
	Showed,
	Installed
}
