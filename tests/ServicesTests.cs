/*
 * Drives the launched game through ads, the other-games poster screen, the game-list parser, the
 * start and end events and the store links. Results are read from command output, engine state and
 * files under Data. The poster test sets WEB_BASE_URL to the in-process server from WebTests
 * before Launch. The game-list test instead points SytaVelProduct at a file: URL built from a file
 * it writes.
 */
using System;
using System.IO;
using System.Linq;
using SytaVel;
using UnityEngine;
using Xunit;

/// <summary>Video ads, the other games' posters, analytics and the store links (J29 to J32).</summary>
public class ServicesTests : Play
{
    [Fact]
    public void TheTapsellAdEndsRewardedAndItsCallerHearsIt()
    {
        Subscriber();
        Launch();
        InterestialAdManager ads = InterestialAdManager.Instance;
        (AdShowResult, string) heard = default, completed = default;
        ads.OnAdCompleted += (r, n) => completed = (r, n);
        ads.ShowAd((r, n) => heard = (r, n), ads.zone);
        // heard is checked right after ShowAd with no step or wait, so the callback has already
        // run when ShowAd returns.
        Assert.Equal((AdShowResult.Installed, "Tapsell"), heard);
        Assert.Equal(heard, completed);
        Assert.False(ads.IsAdOnRunning);
        Assert.True(ads.IsAdAvailable);

        // After SetDisabledSystems(1), a ShowAd without a zone reports Failed with an empty
        // network name instead of the earlier Installed result.
        ads.SetDisabledSystems(1);
        ads.ShowAd((r, n) => heard = (r, n));
        Assert.Equal((AdShowResult.Failed, ""), heard);
    }

    [Fact]
    public void APosterOfAnotherGameCachedAtTheFirstStartShowsBetweenReplaysAndBackPlaysOn()
    {
        // Points the game's web calls at the in-process server, so the first start can fetch and
        // cache the posters.
        Environment.SetEnvironmentVariable("WEB_BASE_URL", WebTests.server.Value);
        Subscriber();
        PlayerPrefs.SetInt("FirstPlayGame", 1);
        Launch();
        // The first start must leave cached posters in Data/SytaVel before the longer second
        // start.
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(Data, "SytaVel")));
        Launch(126);
        // Goes from the menu through salon, level and difficulty into a round and pauses it;
        // Restart on the pause screen is what brings up the other-games screen.
        Run("tap StartPanel OnStartClick", "wait 2", "tap SalonSelector OnSalonClick 0", "wait 2", "tap Level1 OnLevelClick", "wait 1",
            "tap DifficultyDialog OnDifficultyClick 1", "wait 4", "tap StartPanel OnStartGameClick", "wait 1", "tap GamePlayPanel OnPauseClick");
        string screen = Run("tap Pause OnRestartClick", "wait 2", "screen");

        // The poster screen is checked against this record: its availability, its image and its
        // url.
        GameInfo game = OtherGamesSceneController.game;
        Assert.Contains("[OtherGames GoBackButton_Click]", screen);
        // The download button appears exactly when that game is marked available.
        Assert.Equal(game.isAvailable, screen.Contains("[OtherGames DownloadButton_Click]"));
        Assert.Same(game.image, Engine.AllObjects.First(g => g.name == "Poster" && g.activeInHierarchy).GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Contains("OpenURL " + game.url, Run("tap OtherGames DownloadButton_Click"));

        // Back leaves the other-games screen for the pre-game panel in scene 3, with no errors
        // logged.
        Assert.Contains("[StartPanel OnStartGameClick]", Run("tap OtherGames GoBackButton_Click", "wait 2", "screen"));
        Assert.DoesNotContain("OtherGames", Screen());
        Assert.Equal(3, Engine.SceneIndex);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AGameListRecordIsTitleIdPosterLinkThenAButtonTextAndADroppedLineOrAStar()
    {
        // Three records: Alpha ends with a button text and one more line that is dropped, Beta
        // ends with a star, and Gamma is the last record and has neither.
        string list = Path.Combine(Data, "games.txt");
        Directory.CreateDirectory(Data);
        File.WriteAllText(list, "Alpha\ncom.a\nhttp://x/a.png\nhttps://store/a\nGet it\ndropped\nBeta\ncom.b\nhttp://x/b.png\nhttps://store/b\n*\nGamma\ncom.c\nhttp://x/c.png\nhttps://store/c\n");
        SytaVelProduct product = null;
        // fileUrl is an absolute file: URI, so the list is read from disk and no server is
        // involved.
        Engine.Build(() => { product = Make<SytaVelProduct>(); product.bundleID = "com.a"; product.fileUrl = new Uri(list).AbsoluteUri; });
        Engine.Wait(0.2f);

        // Worked through: Alpha gets isAvailable true and the text "Get it", while Beta's star and
        // Gamma's bare end both give false and a null text; the matching bundleID com.a does not
        // remove Alpha from the list.
        Assert.Equal(new[] { ("Alpha", "com.a", "https://store/a", true, "Get it"), ("Beta", "com.b", "https://store/b", false, null), ("Gamma", "com.c", "https://store/c", false, null) },
            product.Games.Select(g => (g.gameTitle, g.id, g.url, g.isAvailable, g.buttonText)));
        Assert.Equal("http://x/b.png", product.Games[1].imageUrl);
        // Reading the list this way leaves IsLoaded false, unlike the server run in WebTests,
        // where it turns true.
        Assert.False(SytaVelProduct.IsLoaded);
    }

    [Fact]
    public void TheGameReportsItsStartAndItsEnd()
    {
        // Feeds Program.Main the console commands to wait six seconds and then quit, and captures
        // everything it writes.
        Console.SetIn(new StringReader("wait 6\nquit\n"));
        string output = Commands.Capture(Program.Main);

        int start = output.IndexOf("Cyvarex event game-started"), end = output.IndexOf("Cyvarex event game-ended");
        // InRange(start, 0, end) passes only if the started event was found and comes no later
        // than the ended one; a missing ended event (-1) fails it.
        Assert.InRange(start, 0, end);
        // The ended event is written once, because its first and last positions are the same.
        Assert.Equal(output.LastIndexOf("Cyvarex event game-ended"), end);
    }

    [Fact]
    public void TheStoreLinksOpenThePortalsPagesAndSettingsShowTheVersion()
    {
        Subscriber();
        Launch();
        Assert.Contains("Version: 1.00", Run("tap StartPanel OnSettingsClick", "wait 1", "screen"));
        Run("tap SettingsDialog OnCloseClick", "tap StartPanel OnStoreClick", "wait 3");
        // Under the default portal, the more-games, rate and social links each print one OpenURL
        // line, in call order.
        string bazaar = Run("tap Managers OpenMoreGames", "tap Managers OpenRatePage", "tap Managers OpenFacebookPage");
        Assert.Equal("OpenURL bazaar://collection?slug=by_author&aid=studio\nOpenURL http://cafebazaar.ir/app/com.example.game\nOpenURL https://facebook.example/game\n", bazaar);

        // Switching MyPortal changes the scheme and target of the more-games and rate links.
        PortalManager.MyPortal = PortalNames.Play;
        Assert.Equal("OpenURL market://search?q=pub:\"Studio\"\nOpenURL market://details?id=com.example.game\n", Run("tap Managers OpenMoreGames", "tap Managers OpenRatePage"));
        PortalManager.MyPortal = PortalNames.Apple;
        // Under Apple only the more-games link prints, so OpenRatePage writes nothing for this
        // portal.
        Assert.Equal("OpenURL itms-apps://itunes.com/apps/Studio\n", Run("tap Managers OpenMoreGames", "tap Managers OpenRatePage"));
    }
}
