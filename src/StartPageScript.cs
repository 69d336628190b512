/// <summary>
/// Starts play from the start page. It resets the session timer, unpauses time, refills hearts to 6
/// and resets the three line counters. When the current concert music is the level's last one
/// (LevelName.Length / 2 - 1, e.g. length 6 gives 2), it clears the green bar and switches the star
/// bar to hard mode. Encour levels also play the Encour sound before the gameplay state begins.
/// </summary>
public class StartPageScript : UnityEngine.MonoBehaviour
{
    public void OnStartGameClick()
    {
        GameScene.Instance.ElapsedTime = 0f;
        UnityEngine.Time.timeScale = 1;
        GameScene.Instance.GoodMovesYesare = 0;
        GameScene.Instance.HeartValue = 6;
        GameScene.Instance.HealthRefresh();
        GameScene.Instance.LineOneCounter = 1;
        GameScene.Instance.LineTwoCounter = 1;
        GameScene.Instance.LineThreeCounter = 1;

        if (GameScene.Instance.CurrentConcertMusicNumber == LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].LevelName.Length / 2 - 1)
        {
            GameScene.Instance.GoodMovesCounter = 0;
            GameScene.Instance.RefreshGreenBar();
            GameScene.Instance.MyStarManager.RefreshMode();
        }

        if (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Type == LevelType.Encour)
        {
            AuidoManager.Instance.PlayEncour();
        }

        GameScene.Instance.ChangeGameStates(GameStates.GamePlay);
        
    }
}
