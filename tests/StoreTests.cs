/*
 * Runs a subscriber through the coin, gem and ticket economy: free coins from social links, the
 * header's mini store, the store scene's songs and coin and gem buttons, and the discounts a
 * prices file sets. Balances are read straight from MainManager and EnergyManager. The header's
 * change texts come from the screen text, and the dialog kinds come from UiManager. The last test
 * builds a lone ShopManager against a one-shot server from WebTests.Answering to check which
 * ratios it accepts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Free coins, the header's mini store, the store scene and the prices file (J13, J14, J27, J28).</summary>
public class StoreTests : Play
{
    /// <summary>
    /// True only when the sub-dialog object is active and its current kind is d; either condition
    /// alone does not count.
    /// </summary>
    static bool Shown(SubDialogs d) { return UiManager.Instance.MySubDilog.gameObject.activeSelf && UiManager.Instance.CurrentSubDialog == d; }

    [Fact]
    public void FreeCoinsPayEachSocialLinkOnceAcrossStartsAndSayOfflineThereIsNoInternet()
    {
        Subscriber();
        Launch();
        int coins = MainManager.Instance.Coin;
        // Before any link is tapped, the free-coins panel shows no tick.
        Assert.DoesNotContain("TelegramTick", Run("tap Header OnFreeCoinsClick", "screen"));

        string screen = Run("tap FreeCoins OnTelegramClick", "screen");
        Assert.Contains("TelegramTick", screen);
        // The first link pays 500 and ticks, and the no-internet dialog comes up as well.
        Assert.Contains("CoinsChange: +500", screen);
        Assert.True(Shown(SubDialogs.NoInternet));
        Run("tap SubDialog OnPositiveButtonClick", "tap FreeCoins OnTelegramClick", "tap SubDialog OnPositiveButtonClick", "tap FreeCoins OnInstagramClick");
        // Worked: a repeat of the first link pays nothing and the second link pays 500, so the
        // total is coins + 1000.
        Assert.Equal(coins + 1000, MainManager.Instance.Coin);
        Run("tap SubDialog OnPositiveButtonClick", "tap FreeCoins OnVideoAdClick");
        // The video ad brings the no-internet dialog and pays nothing.
        Assert.True(Shown(SubDialogs.NoInternet));
        Assert.Equal(coins + 1000, MainManager.Instance.Coin);

        // After a new Launch both ticks remain, and tapping both links again pays nothing.
        Launch();
        coins = MainManager.Instance.Coin;
        screen = Run("tap Header OnFreeCoinsClick", "tap FreeCoins OnTelegramClick", "tap FreeCoins OnInstagramClick", "screen");
        Assert.Contains("TelegramTick", screen);
        Assert.Contains("InstagramTick", screen);
        Assert.Equal(coins, MainManager.Instance.Coin);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheMiniStoreSellsFiftyTicketsForAGemOrAThousandCoinsAndTheHeaderShowsEachChange()
    {
        Subscriber();
        Launch();
        Assert.Contains("[MiniCoin1 OnButtonClick]", Run("tap Header OnTabClick 1", "screen"));
        Assert.Contains("[MiniGem1 OnButtonClick]", Run("tap Header OnTabClick 3", "screen"));
        Assert.Contains("[MiniTickets OnGemClick]", Run("tap Header OnTabClick 2", "screen"));
        PlayerPrefs.SetInt("AlrarenRegisteredInServer", 0);
        Run("key J");
        // After the J key, the starting balances are 1100 coins, 1 gem and 100 in EnergyValue,
        // which the tickets texts change.
        Assert.Equal((1100, 1, 100), (MainManager.Instance.Coin, MainManager.Instance.MyGem, EnergyManager.Instance.EnergyValue));

        string screen = Run("tap MiniTickets OnGemClick", "screen");
        Assert.Contains("GemsChange: -1", screen);
        Assert.Contains("TicketsChange: +50", screen);
        // Worked: the gem buy leaves 0 gems and 150 tickets, and the coin buy then leaves 100
        // coins and 200 tickets.
        screen = Run("wait 2", "tap MiniTickets OnCoinClick", "screen");
        Assert.Contains("CoinsChange: -1000", screen);
        Assert.Contains("TicketsChange: +50", screen);
        Assert.Equal((100, 0, 200), (MainManager.Instance.Coin, MainManager.Instance.MyGem, EnergyManager.Instance.EnergyValue));

        // With 0 gems and 100 coins, both buys now fail, each with its own dialog, and the tickets
        // stay at 200.
        Run("tap MiniTickets OnGemClick");
        Assert.True(Shown(SubDialogs.NoGemEnough));
        Run("tap SubDialog OnNegetiveButtonClick", "tap MiniTickets OnCoinClick");
        Assert.True(Shown(SubDialogs.NoCoin));
        Assert.Equal(200, EnergyManager.Instance.EnergyValue);
        // Back from the header closes the store page and stays in scene 2.
        Run("tap SubDialog OnNegetiveButtonClick", "tap Header OnBackPuzzClick");
        Assert.False(MiniShopScript.Instance.StorePage.activeSelf);
        Assert.Equal(2, Engine.SceneIndex);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheStorePreviewsSongsAsksBillingAndSavesASubscribersSong()
    {
        Subscriber();
        Launch();
        Run("tap StartPanel OnStoreClick", "wait 3");
        AudioSource main = SceneLoader.Instance.MainMusic, preview = Engine.AllObjects.Select(g => g.GetComponent<StoreMusicTabScript>()).First(t => t != null).MyAudioSource;
        // The preview is still playing at 9.5 seconds with the main music paused, and it has
        // stopped by 10.5 seconds with the main music back.
        Run("tap Song1 OnPlayClick", "wait 9.5");
        Assert.True(preview.isPlaying && !main.isPlaying);
        Run("wait 1");
        Assert.True(!preview.isPlaying && main.isPlaying);

        // As a subscriber, buying song 2 writes Song2.wav under Data.
        Run("tap Song2 OnPurchasClick");
        Assert.True(File.Exists(Path.Combine(Data, "Song2.wav")));
        Assert.Contains("[StoreCoin1 OnButtonClick]", Run("tap StoreScene ChangeTabState 1", "screen"));
        Run("tap StoreCoin1 OnButtonClick", "tap StoreScene ChangeTabState 2", "tap StoreGem1 OnButtonClick");
        // After one coin pack and one gem pack, the balances are 1100 coins and 1 gem.
        Assert.Equal((1100, 1), (MainManager.Instance.Coin, MainManager.Instance.MyGem));

        // With the server flag cleared, song 3 stays locked and unpurchased, and no file is saved
        // for it.
        PlayerPrefs.SetInt("AlrarenRegisteredInServer", 0);
        Assert.Contains("Song3Lock", Run("tap StoreScene ChangeTabState 0", "tap Song3 OnPurchasClick", "screen"));
        Assert.False(ShopManager.Instance.ShopMusics[2].Purchased);
        Assert.False(File.Exists(Path.Combine(Data, "Song3.wav")));

        Run("tap Header OnBackPuzzClick", "wait 3");
        Assert.Equal(2, Engine.SceneIndex);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ThePricesFileSetsTheHeadersDiscountAndTheStoreButtonsOffers()
    {
        Environment.SetEnvironmentVariable("WEB_BASE_URL", WebTests.server.Value);
        Subscriber();
        Launch();
        // The header's offer text comes from the prices file; with the 0.75 price ratio that the
        // ShopManager web test reads from this server, the percent figure is 25, that is 1 − 0.75.
        Assert.Contains("CoinOfferText: ﻒﯿﻔﺨﺗ %25", Screen());

        string screen = Run("tap StartPanel OnStoreClick", "wait 3", "tap StoreScene ChangeTabState 1", "wait 0.2", "screen");
        // Worked with the server's ratios: the value 2,000 times 1.5 gives the offer value 3,000,
        // and the price 5,000 times 0.75 gives the offer price 3,750.
        Assert.Contains("StoreCoin1Value: ﻪﻜﺳ ﺎﺗ 2,000", screen);
        Assert.Contains("StoreCoin1OfferValue: ﻪﻜﺳ ﺎﺗ 3,000", screen);
        Assert.Contains("StoreCoin1Price: 5,000", screen);
        Assert.Contains("StoreCoin1OfferPrice: ﻥﺎﻣﻮﺗ 3,750", screen);
        screen = Run("tap StoreScene ChangeTabState 2", "wait 0.2", "screen");
        Assert.Contains("StoreGem3OfferValue: ﺱﺎﻤﻟﺍ ﺎﺗ 96", screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APricesFileRatioCountsOnlyAboveZeroAndUpToTwo()
    {
        // The one-shot body gives the three ratio values 0, 2 and 2.5.
        Environment.SetEnvironmentVariable("WEB_BASE_URL", WebTests.Answering("version 2\n0\nvalue ratio\n2\ngem ratio\n2.5\n"));
        ShopManager shop = null;
        // All three ratios are preset to 1, so a rejected value shows as an unchanged 1.
        Engine.Build(() => { shop = Make<ShopManager>(); shop.PriceRatio = shop.ValueRatio = shop.GemValueRatio = 1; });
        Engine.Wait(1.1f);

        // Worked: 0 is not above zero and 2.5 is above two, so PriceRatio and GemValueRatio keep
        // 1, while 2 is at the limit and ValueRatio takes it.
        Assert.Equal((1f, 2f, 1f), (shop.PriceRatio, shop.ValueRatio, shop.GemValueRatio));
    }
}
