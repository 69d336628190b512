/// <summary>
/// Six outcomes; PurchaseSuccessful is zero, AlreadyPurchased five, by declared order.
/// </summary>
public enum PurchaseState {
	
	PurchaseSuccessful,
	PurchaseSuccessfulNoAlarm,
	PurchaseFailed,
	RestoreSuccessful,
	RestoreFailed,
	AlreadyPurchased

}
