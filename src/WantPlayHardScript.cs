/// <summary>
/// Answers the play-hard prompt: yes sets the hard concert level, calls SetNotsCount and resumes
/// play; no goes to the concert win state.
/// </summary>
public class WantPlayHardScript : UnityEngine.MonoBehaviour
{
    public void OnYesClick()
    {
        GameScene.Instance.CurrentConcertLevel = ConcertLevel.Hard;
        GameScene.Instance.SetNotsCount();
        GameScene.Instance.ChangeGameStates(GameStates.GamePlay);
    }

    public void OnNoClick()
    {
        GameScene.Instance.ChangeGameStates(GameStates.ConcertWin);
    }
}
