using UnityEngine;
using Xunit;

public class ConcertTests : Play
{
    static GameScene Scene { get { return GameScene.Instance; } }

    /// <summary>The concert win page once it has counted its coins: what it credited.</summary>
    static int Credited()
    {
        Run("wait 5");
        Assert.Contains("[ConcertWin OnNextClick]", Screen());
        return int.Parse(Scene.ConcertWinPanel.GetComponent<ConcertWinPage>().CoinText.text);
    }

    [Fact]
    public void AConcertPlaysItsSongsInTurnThenTheHardHalfIfWantedAndCreditsItsAwards()
    {
        GamePlayTests.Open(8); // four songs of 20 s: two easy, two hard
        int coins = MainManager.Instance.Coin;
        Run("tap StartPanel OnStartGameClick");
        HitNotes(21);
        Assert.Equal(GameStates.ConcertPauseWin, Scene.CurrentGameState);
        Assert.False(AuidoManager.Instance.CurrentSantoorMusicPlayed.isPlaying);
        HitNotes(8.2f); // a pause of 5 + 3 s
        Assert.Equal(GameStates.GamePlay, Scene.CurrentGameState);
        Assert.Equal(1, Scene.CurrentConcertMusicNumber);
        HitNotes(21);
        Assert.Equal(GameStates.ConcertWantPlayHard, Scene.CurrentGameState);

        Run("tap PlayHard OnNoClick");
        int easy = 200 + 3 * 50 + Scene.TakedCoin; // WinAward, three new stars, no crown
        Assert.Equal(easy, Credited());
        Assert.Equal(coins + easy, MainManager.Instance.Coin);
        Assert.Equal(3, LevelManager.Instance.levels[7].Stars);
        string page = Screen(); // a one-gem concert shows its middle gem slot alone
        Assert.DoesNotContain("ConcertWinHardGem1", page);
        Assert.DoesNotContain("ConcertWinHardGem3", page);

        Run("tap ConcertWin OnReStartClick", "wait 3", "tap StartPanel OnStartGameClick");
        HitNotes(50.3f);
        Run("tap PlayHard OnYesClick");
        HitNotes(1);
        Assert.Equal(2, Scene.CurrentConcertMusicNumber);
        Assert.Equal(15 + 17, Scene.MatchNotesCount); // the hard songs' notes
        Assert.Equal(0, Scene.MyStarManager.TakedStarCount);
        HitNotes(49.5f);
        Assert.Equal(GameStates.ConcertWin, Scene.CurrentGameState);
        Assert.Equal(3, LevelManager.Instance.levels[7].StarsConcert);
        Assert.True(LevelManager.Instance.levels[7].Crown);
        Assert.Equal(200 + 3 * 50 + 200 + Scene.TakedCoin, Credited()); // the hard stars and the first crown are new
        Assert.Empty(Engine.Errors);
    }
}
