/*
 * Takes the phone-number subscription and the subscriber's daily reward through full launches,
 * either online against the WebTests server or offline. The phone number and registration flag
 * stored in PlayerPrefs decide where a launch stops. Without a registered subscriber it stops at
 * the intro in scene 1. With one it goes to the menu in scene 2, where the reward dialog can show.
 */
using System;
using UnityEngine;
using VelmeRel;
using Xunit;

/// <summary>Operator subscription and the subscriber's daily reward, against stubs/server (WebTests starts it).</summary>
public class SubscriptionTests : Play
{
    static void Online() { Environment.SetEnvironmentVariable("WEB_BASE_URL", WebTests.server.Value); }

    [Fact]
    public void TheOperatorRefusesTheCodeAndTheUserStaysUnsubscribed()
    {
        Online();
        // A number is stored but not the registered flag, so the launch stays on the intro and
        // Subscribe asks for a code.
        PlayerPrefs.SetString("AlrarenPhoneNumber", "09121234567");
        Launch();
        Run("tap PhoneScene Subscribe", "wait 0.1");
        Assert.Contains("[Managers ConfirmCode]", Screen());

        string said = Run("type ConfirmCode 1234", "tap Managers ConfirmCode", "wait 0.1");

        // The request carries the stored phone and the typed code as phone=…&code=…; the code is
        // refused, so the panel closes and the user stays unregistered in scene 1.
        Assert.Contains("phone=09121234567&code=1234", said);
        Assert.DoesNotContain("[Managers ConfirmCode]", Screen());
        Assert.False(Alraren.IsRegistered);
        Assert.Equal(1, Engine.SceneIndex);
    }

    [Fact]
    public void OfflineTheSubscribeRequestFailsWithAMessage()
    {
        PlayerPrefs.SetString("AlrarenPhoneNumber", "09121234567");
        Launch();
        // Without Online, the subscribe request fails: a message shows instead of the code panel,
        // and nothing is logged as an error.
        Run("tap PhoneScene Subscribe", "wait 0.1");

        Assert.Contains("MessageText: ", Screen());
        Assert.DoesNotContain("[Managers ConfirmCode]", Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASubscriberGoesStraightToTheMenuAndGetsTheDailyReward()
    {
        Online();
        Subscriber();
        Launch();

        Assert.Equal(2, Engine.SceneIndex);
        Assert.Equal(SubDialogs.AlrarenReward, UiManager.Instance.CurrentSubDialog);
        Assert.Contains("[SubDialog OnPositiveButtonClick]", Screen());
        MainManager m = MainManager.Instance;
        // Worked: a subscriber's first start gives RewardGem gems and FirstGiftCoin plus
        // RewardCoin coins.
        Assert.Equal((m.RewardGem, m.FirstGiftCoin + m.RewardCoin), (m.MyGem, m.Coin));
        Assert.Single(Engine.AllObjects, g => g.name == "Managers(Clone)");

        // Back from the menu brings the Exit dialog rather than quitting.
        Run("tap SubDialog OnPositiveButtonClick", "tap Header OnBackPuzzClick");
        Assert.False(Engine.QuitRequested);
        Assert.Equal(SubDialogs.Exit, UiManager.Instance.CurrentSubDialog);
    }

    [Fact]
    public void TheRewardComesOnceADayOneForMissedDaysAndOfflineAnyway()
    {
        Online();
        Subscriber();
        Launch();
        int gems = MainManager.Instance.MyGem;

        Launch();
        // A second start right away gives no gem and no reward dialog.
        Assert.Equal(gems, MainManager.Instance.MyGem);
        Assert.NotEqual(SubDialogs.AlrarenReward, UiManager.Instance.CurrentSubDialog);

        // Moving the stored last-reward value back by 3 still pays a single gem, not one for each
        // missed step.
        PlayerPrefs.SetInt("AlrarenLastReward", PlayerPrefs.GetInt("AlrarenLastReward") - 3);
        Launch();
        Assert.Equal(gems + 1, MainManager.Instance.MyGem);

        // Offline, the reward is still given and its dialog shown.
        Environment.SetEnvironmentVariable("WEB_BASE_URL", Offline);
        Launch();
        Assert.Equal(gems + 2, MainManager.Instance.MyGem);
        Assert.Equal(SubDialogs.AlrarenReward, UiManager.Instance.CurrentSubDialog);
        Assert.Empty(Engine.Errors);

        // Billing paid (set by this test alone): the start asks the time for the user's state and, offline,
        // says it cannot connect; OK closes that.
        Launch(0.1f);
        CharkhooneIAP.Paid = true;
        Run("wait 1.2");
        Assert.Equal(SubDialogs.CannotConnectToServerToFetchTime, UiManager.Instance.CurrentSubDialog);
        Run("tap SubDialog OnPositiveButtonClick");
        Assert.DoesNotContain("[SubDialog OnPositiveButtonClick]", Screen());
        Assert.Empty(Engine.Errors);
    }
}
