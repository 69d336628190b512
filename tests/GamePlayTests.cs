/*
 * Plays levels as a subscriber. Each test opens a level through the menu's difficulty dialog. It
 * then drives play with Run commands (tap, wait, key, mouse) and reads the Screen text and the
 * GameScene singleton. Times in the comments count from the start tap, so the wait before a step
 * decides which note is near the detect line. The tests cover note timing and hits, hearts, stars
 * and gems, the pay-coin dialog after a game over, pause, and which band plays.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GamePlayTests : Play
{
    /// <summary>A subscriber at the menu picks the level in the difficulty dialog, which loads it: its start page.</summary>
    public static void Open(int level)
    {
        Subscriber();
        Launch();
        MainManager.Instance.LevelNumber = level;
        Run("tap DifficultyDialog SetActive true", "tap DifficultyDialog OnDifficultyClick 1", "wait 3");
    }

    /// <summary>
    /// Read anew on every use, since a restart replaces the GameScene instance.
    /// </summary>
    static GameScene Scene { get { return GameScene.Instance; } }

    [Fact]
    public void NotesComeDownTheirLanesOnTimeAndAKeyOrAClickHitsTheFrontOne()
    {
        Open(1); // lane 1 at 3.0 and 4.8 s, lane 3 at 3.9 s
        Assert.Equal(8, Scene.CurrentLevel.Line1PointTime.Count);

        Run("tap StartPanel OnStartGameClick", "wait 0.9");
        Assert.True(AuidoManager.Instance.CurrentSantoorMusicPlayed.isPlaying);
        string far = Screen();
        Assert.Matches(@"\(Note\) at x -2, z 1\d", far);
        Assert.DoesNotContain("(Note) at x 2", far);

        // At 2.9 s the click at 496, 360 hits the lane-1 note due at 3.0 s.
        Run("wait 2", "mouse 496 360");
        Assert.Equal(1, Scene.GoodMovesCounter);
        // Now at 3.78 s, the lane-3 note due at 3.9 s sits at x 2, just short of the line, and
        // RightArrow hits it; no heart has been lost.
        Run("wait 0.88");
        Assert.Matches(@"\(Note\) at x 2, z 0\.\d", Screen());
        Run("key RightArrow");
        Assert.Equal(2, Scene.GoodMovesCounter);
        Assert.Equal(0, Scene.MatchMistake);
        Assert.Contains("Hearts: 6", Screen());
    }

    [Fact]
    public void MissesAndEverySixthWrongTouchCostAHeartAndAnAwardNoteGivesOneBack()
    {
        Open(1);
        // At 3.3 s the lane-1 note due at 3.0 s has passed unhit, and that miss takes one heart of
        // six.
        Run("tap StartPanel OnStartGameClick", "wait 3.3");
        Assert.Contains("Hearts: 5", Screen());
        Assert.Contains("Wrong1 (Miss)", Screen());

        // Wrong touches are counted: the first five cost nothing, the sixth costs a heart.
        for (int i = 0; i < 5; i++) Run("key DownArrow");
        Assert.Equal(5, Scene.HeartValue);
        Run("key DownArrow");
        Assert.Equal(4, Scene.HeartValue);
        Assert.Contains("(WrongTouch)", Screen());

        HitNotes(19); // the rest: the tenth good move makes a note a heart, as hearts are short
        Assert.Equal(5, Scene.HeartValue);
        Assert.Equal(2, Scene.MatchMistake);
        Assert.Equal(0, Scene.TakedCoin);
    }

    [Fact]
    public void StarsAndGemsComePastTheirShareOfGoodMoves()
    {
        // The thresholds are strict. 7 moves give 28 %, no star, and 8 give 32 %. 15 moves are
        // exactly 60 %, still one star, and 16 give the second. Gems work alike: 10 moves at 40 %
        // give none, 11 at 44 % give the first.
        Open(6); // 25 notes: a good move is 4 %; stars past 30, 60, 90 %, gems past 40, 70, 95 %
        StarBarScript bar = Scene.MyStarManager;
        int[] stars = new int[26], gems = new int[26];
        for (int k = 1; k <= 25; k++)
        {
            // GoodMove is called directly, with no notes or time, so each step adds exactly one
            // move's share.
            Scene.GoodMove();
            stars[k] = bar.TakedStarCount;
            gems[k] = bar.TakedGemCount;
        }

        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 7, 8, 15, 16, 22, 23 }.Select(k => stars[k]));
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 10, 11, 17, 18, 23, 24 }.Select(k => gems[k]));
        // All three earned gems must show as lit gem slots.
        Assert.Equal(3, Engine.AllObjects.Count(g => g.activeInHierarchy && g.GetComponent<GemUiPrefab>()?.MyGem.sprite.name == "Gem"));
    }

    [Fact]
    public void OutOfHeartsCoinsBuyACountdownAndTheLevelPlaysOn()
    {
        Open(1);
        // With no hits, six missed notes empty the six hearts and bring up the pay-coin dialog.
        Run("tap StartPanel OnStartGameClick", "wait 9"); // six notes missed
        string dialog = Screen();
        Assert.Contains("PayCoinText: ﻪﻜﺳ 100 ", dialog);
        Assert.Contains("[PayCoin OnUnlockLevel]", dialog);
        int coins = MainManager.Instance.Coin;

        // Paying restores all six hearts after a 3-2-1 countdown, and the song resumes.
        Run("tap PayCoin OnPayCoinClick");
        Assert.Equal(coins - 100, MainManager.Instance.Coin);
        Assert.Contains("Countdown: 3, 2, 1", Screen());
        Run("wait 3.1");
        Assert.Equal(GameStates.GamePlay, Scene.CurrentGameState);
        Assert.DoesNotContain("Countdown", Screen());
        Assert.Contains("Hearts: 6", Screen());
        Assert.True(AuidoManager.Instance.CurrentSantoorMusicPlayed.isPlaying);
    }

    [Fact]
    public void TheNextGameOverCostsDoubleTheVideoIsOfflineAndCancelEndsTheGame()
    {
        Open(1);
        Run("tap StartPanel OnStartGameClick", "wait 9", "tap PayCoin OnPayCoinClick", "wait 3.1");
        // A second game over after one purchase raises the price from 100 to 200 coins.
        Run("wait 11"); // six more: 11.1 to 19.2 s
        Assert.Contains("PayCoinText: ﻪﻜﺳ 200 ", Screen());

        // The video fails because every web request goes to Fresh's offline port.
        Run("tap PayCoin OnWatchVideoClick");
        Assert.Contains("SubDialogCenter: .ﺖﺴﯿﻧ ﺩﻮﺟﻮﻣ ﻮﯾﺪﯾﻭ ﺮﺿﺎﺣ ﻝﺎﺣ ﺭﺩ", Screen());
        // 199 is one short of 200, so the purchase is refused and no coins are taken.
        MainManager.Instance.Coin = 199;
        Run("tap SubDialog OnPositiveButtonClick", "tap PayCoin OnPayCoinClick");
        Assert.Contains("[NotEnough", Screen());
        Assert.Equal(199, MainManager.Instance.Coin);

        // Cancel ends the game, and its twelve mistakes are the two rounds of six misses.
        Run("tap PayCoin OnCancelClick");
        string over = Screen();
        Assert.Contains("GameOverCoins: 0", over);
        Assert.Contains("GameOverMistakes: 12 ", over);
        Assert.Contains("[GameOver OnMainMenuClick]", over);
        Assert.Contains("[GameOver OnStoreClick]", over);
        // Try again reloads the level in its start state with the mistakes reset.
        Run("tap GameOver OnTryAgainClick", "wait 3");
        Assert.Equal(GameStates.Start, Scene.CurrentGameState);
        Assert.Equal(0, Scene.MatchMistake);
    }

    [Fact]
    public void AGemFromThePayCoinDialogUnlocksTheNextLevel()
    {
        Open(1);
        Run("tap StartPanel OnStartGameClick", "wait 9");
        int gems = MainManager.Instance.MyGem;
        Assert.False(LevelManager.Instance.levels[1].UnLock);

        // One gem unlocks the next level, levels[1] being level 2, and the map in scene 2 then
        // offers it.
        Run("tap PayCoin OnUnlockLevel");
        Assert.Equal(gems - 1, MainManager.Instance.MyGem);
        Assert.True(LevelManager.Instance.levels[1].UnLock);

        Run("wait 3");
        Assert.Equal(2, Engine.SceneIndex);
        Assert.Contains("[Level2 OnLevelClick]", Screen());
    }

    [Fact]
    public void PauseStopsTheNotesThenResumesRestartsForTheLevelsCoinsOrLeaves()
    {
        Open(4); // a play costs 100 coins
        Run("tap StartPanel OnStartGameClick", "wait 2", "tap GamePlayPanel OnPauseClick");
        string paused = Screen();
        Assert.Contains("[Pause OnResumeClick]", paused);
        // A paused game must not change at all over a second.
        Run("wait 1");
        Assert.Equal(paused, Screen());

        Run("tap Pause OnResumeClick", "wait 1.5");
        Assert.Equal(GameStates.GamePlay, Scene.CurrentGameState);
        // Two seconds were played before the pause and 1.5 after the resume, so a music time of
        // about 3.5 s shows the song stood still while paused.
        Assert.InRange(AuidoManager.Instance.CurrentSantoorMusicPlayed.time, 3.5f, 3.6f);

        int coins = MainManager.Instance.Coin;
        GameScene before = Scene;
        // Restart charges the level's 100 coins and builds a new GameScene.
        Run("tap GamePlayPanel OnPauseClick", "tap Pause OnRestartClick", "wait 3");
        Assert.Equal(coins - 100, MainManager.Instance.Coin);
        Assert.NotSame(before, Scene);
        Assert.Contains("[StartPanel OnStartGameClick]", Screen());

        // With 99 coins the restart is refused and the game stays in scene 3.
        MainManager.Instance.Coin = 99;
        Run("tap StartPanel OnStartGameClick", "tap GamePlayPanel OnPauseClick", "tap Pause OnRestartClick", "wait 3");
        Assert.Contains("[NotEnough", Screen());
        Assert.Equal(3, Engine.SceneIndex);

        Run("tap Pause OnMainMenuClick", "wait 3");
        Assert.Equal(2, Engine.SceneIndex);
        Assert.Contains("[StartPanel OnStartClick]", Screen());
    }

    [Fact]
    public void TheSantoorPlaysAloneOrWithTheGangAndItsVocalistAsTheLevelSays()
    {
        Open(5); // the gang with a vocalist
        CharactersManager band = CharactersManager.Instance;
        Assert.Equal(CharacterType.GangWithVocal, band.CurrentType);
        string stage = Screen();
        Assert.Contains("Gang(Clone) (Gang) at x 3, z 5", stage);
        Assert.Contains("Vocalist(Clone) (Vocalist) at x -3, z 5", stage);
        // Before the start tap the band's animators hold Finish true, and starting clears it.
        Assert.True(band.Tonbaki.GetBool("Finish"));

        Run("tap StartPanel OnStartGameClick");
        Assert.False(band.Violoni.GetBool("Finish"));
        // Each LeftArrow stroke alternates hands: the first is the right hand, the next the left.
        string stroke = Run("key LeftArrow", "screen");
        Assert.Contains("Violin\n", stroke);
        Assert.Contains("RightHand (Stroke)", stroke);
        Assert.DoesNotContain("LeftHand", stroke);
        Assert.Contains("LeftHand (Stroke)", Run("key LeftArrow", "screen"));
        HitNotes(8); // the vocalist's first words: 7.5 s to 10.5 s
        Assert.Equal(4, band.Vocalist.GetInteger("Singing"));
        Assert.Contains("Mouth (Singing)", Screen());

        // Pausing sets Finish again and takes the accordion off the screen.
        Run("tap GamePlayPanel OnPauseClick");
        Assert.True(band.Akardeoni.GetBool("Finish"));
        Assert.DoesNotContain("Accordion", Screen());
        Run("tap Pause OnMainMenuClick", "wait 3");
        // Level 3 brings the gang without the vocalist, and level 1 the santoor alone.
        MainManager.Instance.LevelNumber = 3;
        Run("tap DifficultyDialog SetActive true", "tap DifficultyDialog OnDifficultyClick 1", "wait 3");
        Assert.Equal(CharacterType.Gang, CharactersManager.Instance.CurrentType);
        Assert.DoesNotContain("Vocalist(Clone)", Screen());

        Run("tap StartPanel OnStartGameClick", "tap GamePlayPanel OnPauseClick", "tap Pause OnMainMenuClick", "wait 3");
        MainManager.Instance.LevelNumber = 1;
        Run("tap DifficultyDialog SetActive true", "tap DifficultyDialog OnDifficultyClick 1", "wait 3");
        Assert.Equal(CharacterType.Solo, CharactersManager.Instance.CurrentType);
        Assert.DoesNotContain("Gang(Clone)", Screen());
        Assert.Empty(Engine.Errors);
    }
}
