/// <summary>
/// Declared order makes t3 zero, t1 one and t0 two.
/// </summary>
public enum GemState {
	 t3,
	t1,
	t0
}
