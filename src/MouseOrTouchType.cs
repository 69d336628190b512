/// <summary>
/// Five values; None is zero and Cancel four by declared order.
/// </summary>
public enum MouseOrTouchType {
		
	None,
	TouchOrMouseDown,
	DetouchOrMouseUp,
	TouchingOrHold,
	Cancel

}
