/*
 * Plays the start of the game through the command runner, both as a new user and as a subscriber.
 * It covers the intro pages, the quit question, the phone-number screen with its checks, and the
 * tutorial round. Each test calls Launch, so the game is on the intro in scene 1 unless Subscriber
 * stored a registered number first, in which case the menu's start button shows.
 */
using UnityEngine;
using VelmeRel;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void ANewUserSeesTheIntrosFirstPage()
    {
        Launch();

        string screen = Screen();
        // A user without a stored number lands on the first intro page, with the limited-time text
        // and without the subscribe text.
        Assert.Contains("IntroText: " + Alraren.Instance.introText[0], screen);
        Assert.Contains("LimitedTimeText: ", screen);
        Assert.DoesNotContain("SubscribeText: ", screen);
        Assert.Equal(1, Engine.SceneIndex);
        // Exactly one Managers clone exists after the start.
        Assert.Single(Engine.AllObjects, g => g.name == "Managers(Clone)");
        Assert.True(SceneLoader.Instance.MainMusic.isPlaying);
    }

    [Fact]
    public void ASubscriberPlaysTheTutorialFromTheMenuAndComesBack()
    {
        Subscriber();
        Launch();
        Assert.Contains("[StartPanel OnStartClick]", Screen());

        Run("tap StartPanel OnStartClick", "wait 6", "tap StartPanel OnStartGameClick", "wait 5");
        // After Start and Start Game with these waits, GameScene is in LearnPage, the tutorial.
        Assert.Equal(GameStates.LearnPage, GameScene.Instance.CurrentGameState);

        Run("tap GameScene HideLearning");
        // HitNotes presses each note's arrow key as the note crosses the hit line, for up to 20
        // seconds; the round must end and return to the menu within that time.
        HitNotes(20);

        Assert.Equal(2, Engine.SceneIndex);
        // Compared with ==, so Unity's overloaded equality treats a destroyed GameScene as null.
        Assert.True(GameScene.Instance == null);
        Assert.Contains("[StartPanel OnStartClick]", Screen());
    }

    [Fact]
    public void NextFlipsTheIntroPagesUpToTheLastPagesLayout()
    {
        Launch();
        string[] pages = Alraren.Instance.introText;
        // Starts at 1 because page 0 is already shown; each Next shows the following page until
        // the last, whose layout has Register instead of Next.
        for (int i = 1; i < pages.Length; i++)
        {
            Assert.Contains("[Intro NextPage_Click]", Screen());
            Run("tap Intro NextPage_Click", "wait 1");
            Assert.Contains("IntroText: " + pages[i], Screen());
        }

        Assert.Contains("[Intro Register_Click]", Screen());
        Assert.DoesNotContain("[Intro NextPage_Click]", Screen());
    }

    [Fact]
    public void ClosingTheIntroAsksToQuitAndNoStays()
    {
        Launch();
        Run("tap Intro CloseButton_Click");
        Assert.Contains("MessageText: Do you want to quit?", Screen());

        Run("tap MessageBox NoButton_Click");
        Assert.DoesNotContain("MessageText: ", Screen());
        Assert.Contains("IntroText: ", Screen());

        // Escape brings the quit question back, and Yes on it sets the quit request.
        Run("key Escape", "tap MessageBox YesButton_Click");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AValidPhoneNumberIsStoredAndASubscriptionRequested()
    {
        Launch();
        // Escape on the phone screen goes back to the intro.
        Run("tap PhoneScene Subscribe", "key Escape");
        Assert.DoesNotContain("PhoneText: ", Screen());
        Assert.Contains("IntroText: ", Screen());

        Run("tap PhoneScene Subscribe");
        Assert.DoesNotContain("IntroText: ", Screen());
        // The typed number passes every check, so it is stored and a subscribe call is printed,
        // but the user stays unregistered.
        string said = Run("type PhoneInput 09351234567", "tap PhoneScene OKButton_Click");

        Assert.Equal("09351234567", Alraren.PhoneNumber);
        Assert.Contains("CharkhooneIAP.Subscribe", said);
        Assert.DoesNotContain("PhoneText: ", Screen());
        Assert.False(Alraren.IsRegistered);
    }

    [Fact]
    public void OKTellsWhatIsWrongWithTheTypedNumber()
    {
        Launch();
        Run("tap PhoneScene Subscribe");
        // Worked cases: a hyphen fails the digits check before the length is looked at, 12 digits
        // is 1 over 11, empty is 11 short, and 11 digits starting with 1 fail the 09 prefix.
        foreach (var (typed, message) in new[] {
            ("0912-34", "Use digits only."), ("091212345678", "The number has 1 digits too many."),
            ("", "The number needs 11 more digits."), ("19121234567", "The number must start with 09.") })
        {
            Run("type PhoneInput " + typed, "tap PhoneScene OKButton_Click");
            Assert.Contains("MessageText: " + message, Screen());
            Run("tap MessageBox OKButton_Click");
        }

        // No rejected number is stored, and the phone screen is still up.
        Assert.False(Alraren.HasPhoneNumber);
        Assert.Contains("PhoneText: ", Screen());
    }
}
