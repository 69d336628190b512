/*
 * Drives the menu as a subscriber: the tutorial start, salon and map locks, the difficulty
 * dialog's ticket and coin costs, settings, exit, ticket recharge, the phone, rating, subscription
 * and the timed event. Menu stores the given PlayerPrefs before Launch so the menu reads them on
 * start. Two tests point WEB_BASE_URL at WebTests.server instead of the offline port, so billing
 * and event requests get answers.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using VelmeRel;
using Xunit;

/// <summary>The menu (scene 2) as the host builds it, played by a subscriber who has had the tutorial.</summary>
public class MenuTests : Play
{
    /// <summary>Starts on the menu's start panel with the daily reward dismissed; the given values stored first.</summary>
    static void Menu(params (string key, int value)[] prefs)
    {
        Subscriber();
        // With FirstPlayGame stored, Start skips the tutorial it would otherwise play first.
        PlayerPrefs.SetInt("FirstPlayGame", 1);
        foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
        Launch();
        Run("tap SubDialog OnPositiveButtonClick");
    }

    /// <summary>
    /// Opens the first salon's level map, and the waits let each panel's transition finish.
    /// </summary>
    static void LevelMap() { Run("tap StartPanel OnStartClick", "wait 1", "tap SalonSelector OnSalonClick 0", "wait 1"); }

    /// <summary>Tickets count as for a user without the subscription (set by the test's code).</summary>
    static void Unsubscribed() { PlayerPrefs.SetInt("AlrarenRegisteredInServer", 0); }

    /// <summary>
    /// Local time in whole seconds (10^7 ticks each), the unit the tests use for
    /// LastEnergyDeliverTime.
    /// </summary>
    static long Now { get { return DateTime.Now.Ticks / 10000000; } }

    [Fact]
    public void StartPlaysTheTutorialTheFirstTimeThenOpensTheSalons()
    {
        Subscriber();
        Launch();
        // Without FirstPlayGame, the first Start goes to scene 3 on level 46, the tutorial.
        Run("tap SubDialog OnPositiveButtonClick", "tap StartPanel OnStartClick", "wait 3");
        Assert.Equal((3, 46), (Engine.SceneIndex, MainManager.Instance.LevelNumber));

        // A second launch keeps the stored flag and opens the salon selector instead.
        Launch();
        Run("tap SubDialog OnPositiveButtonClick", "tap StartPanel OnStartClick", "wait 1");
        Assert.Contains("[SalonSelector OnSalonClick 0]", Screen());
    }

    [Fact]
    public void ALockedSalonUnlocksForItsGemsAndAnOpenOneShowsItsLevels()
    {
        Menu();
        // The second salon is locked and the player's gems fall short.
        Run("tap StartPanel OnStartClick", "wait 1", "tap SalonSelector OnSalonClick 1");
        Assert.Contains("NotEnoughTitle: Not enough gems", Screen());

        MainManager.Instance.MyGem = 39; // the fourth salon's button is disabled while the second is locked
        Run("tap Header OnBackPuzzClick", "tap SalonSelector OnSalonClick 3");
        Assert.DoesNotContain("[SalonSelector OnSalonClick 3]", Screen());
        Assert.Equal(39, MainManager.Instance.MyGem);

        // 15 gems buy the second salon for 10, leaving 5, and the third salon then shows its price
        // of 20.
        MainManager.Instance.MyGem = 15;
        Run("tap SalonSelector OnSalonClick 1");
        string salons = Screen();
        Assert.Equal(5, MainManager.Instance.MyGem);
        Assert.DoesNotContain("NotEnoughTitle", salons);
        Assert.DoesNotContain("Salon2Lock", salons);
        Assert.Contains("Salon3Price: 20 gems", salons);

        // The second salon's map lists level 9, and level 8 is not on it.
        Run("tap SalonSelector OnSalonClick 1", "wait 1");
        string map = Screen();
        Assert.Contains("[Level9 OnLevelClick]", map);
        Assert.DoesNotContain("[Level8 OnLevelClick]", map);
    }

    [Fact]
    public void TheMapShowsStarsGemsCrownAndLockAndChecksTheRequisites()
    {
        // Keys are Level plus the number plus a field. The map must show exactly the stars, gems,
        // crown and locks these set, with the hard stars and gems taken from the concert fields.
        Menu(("Level1Stars", 3), ("Level1Crown", 1), ("Level3UnLock", 1), ("Level3Gems", 1), ("Level6UnLock", 1), ("Level7UnLock", 1),
            ("Level8UnLock", 1), ("Level8Stars", 1), ("Level8StarsConcert", 1), ("Level8GemConcert", 2));
        LevelMap();
        string map = Screen();
        foreach (string shown in new[] { "Level1Star3", "Level1Crown", "Level2Lock", "Level3Gem1", "Level8Star1", "Level8HardStar1", "Level8HardGem2" })
            Assert.Contains(shown + "\n", map);
        foreach (string hidden in new[] { "Level1Lock", "Level1HardStar1", "Level3Star1", "Level8Star2", "Level8HardStar2", "Level8Lock" })
            Assert.DoesNotContain(hidden + "\n", map);

        // Level 2 has no UnLock key and gets the locked dialog. Level 6 is unlocked but short of
        // stars. Level 7 passes both checks and opens the difficulty dialog.
        Run("tap Level2 OnLevelClick");
        Assert.Equal(SubDialogs.LevelLocked, UiManager.Instance.CurrentSubDialog);
        Run("tap SubDialog OnPositiveButtonClick", "tap Level6 OnLevelClick");
        Assert.Equal(SubDialogs.NoEnoughStar, UiManager.Instance.CurrentSubDialog);
        Run("tap SubDialog OnPositiveButtonClick", "tap Level7 OnLevelClick");
        Assert.Equal(7, MainManager.Instance.LevelNumber);
        Assert.Contains("[DifficultyDialog OnDifficultyClick 1]", Screen());
    }

    [Fact]
    public void TheDifficultyDialogClosesOrSpendsTicketsAndCoinsOnTheLevel()
    {
        Menu(("Level4UnLock", 1));
        LevelMap();
        // Close leaves the dialog on screen until its 0.5 s close has run.
        Run("tap Level4 OnLevelClick", "tap DifficultyDialog OnCloseClick");
        Assert.Contains("[DifficultyDialog OnCloseClick]", Screen());
        Run("wait 0.5");
        Assert.DoesNotContain("DifficultyDialog", Screen());

        // Without the subscription, difficulty 2 costs tickets: 5 are too few and 15 are enough.
        Unsubscribed();
        EnergyManager.Instance.EnergyValue = 5;
        Run("tap Level4 OnLevelClick", "tap DifficultyDialog OnDifficultyClick 2");
        Assert.Contains("NotEnoughTitle: Not enough tickets", Screen());
        EnergyManager.Instance.EnergyValue = 15;
        // 99 coins are one short of the level's 100.
        MainManager.Instance.Coin = 99;
        Run("tap Header OnBackPuzzClick", "tap DifficultyDialog OnDifficultyClick 2");
        Assert.Contains("NotEnoughTitle: Not enough coins", Screen());

        MainManager.Instance.Coin = 100;
        // Paying takes 10 tickets (15 to 5) and all 100 coins, then loads level 4 at difficulty 2
        // in scene 3.
        Run("tap Header OnBackPuzzClick", "tap DifficultyDialog OnDifficultyClick 2", "wait 3");
        Assert.Equal((3, 4, 2), (Engine.SceneIndex, MainManager.Instance.LevelNumber, MainManager.Instance.DifficultyLevel));
        Assert.Equal((0, 5), (MainManager.Instance.Coin, EnergyManager.Instance.EnergyValue));
    }

    [Fact]
    public void SettingsSetTheVolumeShowTheVersionAndScrollTheCredits()
    {
        Menu();
        // The slider sets the listener volume at once and stores it under AudioValume.
        Run("tap StartPanel OnSettingsClick", "type VolumeSlider 0.4");
        Assert.Equal((0.4f, 0.4f), (AudioListener.volume, PlayerPrefs.GetFloat("AudioValume")));
        Assert.Contains("Version: 1.00 : ", Screen());

        Run("tap SettingsDialog OnCreditsClick", "wait 2");
        Assert.DoesNotContain("[SettingsDialog", Screen());
        Assert.InRange(MenuScene.Instance.CreditsDialog.GetComponent<CreditsWindow>().contentTransform.anchoredPosition.y, -245, -235);
        Run("tap CreditsDialog CloseButton_Click", "tap StartPanel OnSettingsClick");
        // Reopened settings show the stored 0.4.
        Assert.Contains("VolumeSlider: 0.4", Screen());
        Run("tap SettingsDialog OnCloseClick");
        Assert.DoesNotContain("VolumeSlider", Screen());
        Assert.DoesNotContain("CreditsText", Screen());
    }

    [Fact]
    public void EscapeOrExitAsksAndYesQuits()
    {
        Menu();
        Run("key Escape");
        Assert.Equal(SubDialogs.Exit, UiManager.Instance.CurrentSubDialog);
        // No closes the question without quitting, while Exit followed by yes sets QuitRequested.
        Run("tap SubDialog OnNegetiveButtonClick");
        Assert.DoesNotContain("[SubDialog", Screen());
        Assert.False(Engine.QuitRequested);

        Run("tap StartPanel OnExitClick", "tap SubDialog OnPositiveButtonClick");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TicketsComeBackOnePerRechargeTimeUpToTheMaximumAndTheDialogShowsTheWait()
    {
        Menu();
        LevelMap();
        Run("tap LevelSelector OnEnergyClick");
        // At the maximum, the dialog shows the max text instead of a wait.
        Assert.Contains("NextTicket: Your Energy Is Max", Screen());

        Unsubscribed();
        EnergyManager.Instance.EnergyValue = 40;
        // Three recharges of 120 s and 30 s more have passed, so 40 becomes 43. The next ticket is
        // 90 s away, shown as 1 : 30, or 1 : 29 if a second ticks over.
        EnergyManager.Instance.LastEnergyDeliverTime = Now - 3 * 120 - 30;
        Run("wait 1.1");
        string map = Screen();
        Assert.Contains("Energy: 43", map);
        Assert.Matches("NextTicket: 1 : (30|29)\n", map);

        EnergyManager.Instance.EnergyValue = 98;
        EnergyManager.Instance.LastEnergyDeliverTime = Now - 5 * 120;
        // Five recharges from 98 stop at the maximum of 100.
        Run("wait 1.1");
        Assert.Contains("NextTicket: Your Energy Is Max", Screen());
        Assert.Equal(100, EnergyManager.Instance.EnergyValue);
        // Hiding the dialog removes the countdown.
        Run("tap MenuScene HideDialog");
        Assert.DoesNotContain("NextTicket", Screen());
    }

    [Fact]
    public void ThePhoneOpensAndTheHeaderBackClosesIt()
    {
        Menu();
        Run("tap StartPanel OnMobileClick");
        Assert.Contains("PhoneTitle: Phone", Screen());
        Run("tap Header OnBackPuzzClick");
        Assert.DoesNotContain("PhoneTitle", Screen());
        Assert.Equal(SubDialogs.None, UiManager.Instance.CurrentSubDialog);
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void RateAsksTheDeviceToOpenTheStorePage()
    {
        Menu();
        Assert.Contains("startActivity android.intent.action.EDIT bazaar://details?id=", Run("tap StartPanel OnRateClick"));
    }

    [Fact]
    public void SubscribeStaysUnpaidAndCancelWaitsForTheServerThenShowsTheIntro()
    {
        // Billing calls get the server's answers instead of failing at once offline.
        Environment.SetEnvironmentVariable("WEB_BASE_URL", WebTests.server.Value);
        Menu();
        Unsubscribed();
        Run("wait 0.1");
        // With AlrarenRegisteredInServer cleared, the cancel button is gone.
        Assert.DoesNotContain("[MenuScene OnAlrarenCancell]", Screen());
        // Subscribe hands Managers.Subscription to CharkhooneIAP, and the player stays
        // unregistered.
        Assert.Contains("CharkhooneIAP.Subscribe " + Managers.Subscription, Run("tap MenuScene OnAlrarenSubScriptionClick", "wait 1"));
        Assert.False(Alraren.IsRegistered);

        // Subscribed again, the subscribe button goes away, and cancel is then called directly.
        Subscriber();
        Run("wait 0.1");
        Assert.DoesNotContain("[MenuScene OnAlrarenSubScriptionClick]", Screen());
        MenuScene.Instance.OnAlrarenCancell();
        // Cancel shows the wait message first; once the server answers, the player is unregistered
        // and scene 5 loads.
        Assert.Contains("PleaseWait: Please wait...", Screen());
        Run("wait 1");
        Assert.False(Alraren.IsRegistered);
        Assert.Equal(5, Engine.SceneIndex);
    }

    [Fact]
    public void TheEventCountsDownStaysHiddenOfflineAndItsPagePlaysAListedLevelForAGift()
    {
        Environment.SetEnvironmentVariable("WEB_BASE_URL", WebTests.server.Value);
        long start = Now;
        Menu();
        Run("wait 2");
        int left = EventService.Instance.TimeToEvent;
        // Seconds left to the next four-hour UTC boundary counted from DateTime.MinValue. At 13:30
        // UTC, 13.5 % 4 is 1.5, leaving 2.5 h or 9000 s. The range allows for the 2 s already
        // waited.
        int toNextBlock = (int)((4 - (DateTime.UtcNow - DateTime.MinValue).TotalHours % 4) * 3600);
        Assert.InRange(left, toNextBlock - 10, toNextBlock + 1);
        Run("wait 3");
        // Three seconds later the countdown has dropped by 2 or 3.
        Assert.InRange(EventService.Instance.TimeToEvent, left - 3, left - 2);
        string menu = Screen();
        // Neither event button is on this screen, so the page is opened by tapping Managers
        // directly below.
        Assert.DoesNotContain("[Managers ShowEventPage]", menu);
        Assert.DoesNotContain("[Managers ShowDeactive]", menu);

        // What the event button (shown online) does: opens the event page, which counts down the two
        // hours the event stays from the menu's first start.
        foreach (string page in new[] { Run("tap Managers ShowEventPage", "screen"), Run("wait 0.5", "screen") })
            Assert.InRange(int.Parse(Regex.Match(page, @"EventStayTime: (\d+)").Groups[1].Value), 2 * 3600 - (Now - start), 2 * 3600);
        // Accept loads scene 3 on one of the event's listed levels.
        Run("tap EventPage Accept", "wait 3");
        Assert.Equal(3, Engine.SceneIndex);
        Assert.Contains(MainManager.Instance.LevelNumber, new[] { 1, 2, 3, 9, 10, 18 });
        int coins = MainManager.Instance.Coin, gems = MainManager.Instance.MyGem;
        Run("tap StartPanel OnStartGameClick");
        // 30 s of hits wins the event match, which grants the gift at once: 200 coins, 1 gem, or
        // 20 tickets over the default 100.
        HitNotes(30);
        Assert.Equal(GameStates.EventMatchWin, GameScene.Instance.CurrentGameState);
        GiftType gift = EventWinPageScript.Instance.CurrentType;
        Assert.Equal((gift == GiftType.Coin ? 200 : 0, gift == GiftType.Gem ? 1 : 0), (MainManager.Instance.Coin - coins, MainManager.Instance.MyGem - gems));
        // EnergyValue is read with 100 as its default, so an untouched store counts as 100.
        Assert.Equal(gift == GiftType.Ticket ? 120 : 100, PlayerPrefs.GetInt("EnergyValue", 100));

        // After the gift and OK, the game returns to the menu in scene 2.
        Run("tap EventWin OnGiftButtonClick", "wait 3", "tap EventWin OnOkClick", "wait 3");
        Assert.Equal(2, Engine.SceneIndex);
        Assert.Contains("[StartPanel OnStartClick]", Screen());
        Assert.Empty(Engine.Errors);
    }
}
