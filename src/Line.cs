/// <summary>
/// Three members; casting to int gives Line1 zero through Line3 two.
/// </summary>
public enum Line {
	Line1,
	Line2,
	Line3
}
