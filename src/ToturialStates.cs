/// <summary>
/// Six states; ShowOutConcert is zero, ShowEnd five, by declared order.
/// </summary>
public enum ToturialStates {
	ShowOutConcert,
	Start,
	Steps,
	GamePlay,
	Pause,
	ShowEnd
}
