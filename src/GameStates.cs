/// <summary>
/// Twelve states; Start is zero and LearnPage eleven by declared order.
/// </summary>
public enum GameStates {
	Start,
	GamePlay,
	Pause,
	GameOver,
	Load,
	Win,
	ConcertWin,
	ConcertPauseWin,
	ConcertWantPlayHard,
	OneMomentStop,
	EventMatchWin,
	LearnPage,
}
