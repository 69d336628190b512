// The managers prefab ManagersLoader instantiates and keeps across scenes: every script the scenes reach
// through Instance, with the header, dialogs and panels they drive; and the SytaVel poster screen prefab.
using System.Linq;
using SytaVel;
using UnityEngine;
using UnityEngine.UI;
using VelmeRel;

public static class Managers
{
    /// <summary>
    /// Used twice below: as CharkhooneIAP's daily subscription item and as the last store product,
    /// typed Subscrib. It is not a music item, so that product is marked consumable.
    /// </summary>
    public const string Subscription = "santoori_daily_subscription";
    /// <summary>
    /// Each tuple is an item id, the amount it grants and its price; coin_1 grants 2000 for a price
    /// of 5000. The same ids feed the shop items, the store products, the header's mini store
    /// buttons and the Store scene's buttons, so this one list keeps them all in step.
    /// </summary>
    public static readonly (string id, int value, int price)[] CoinItems = { ("coin_1", 2000, 5000), ("coin_2", 5000, 10000), ("coin_3", 12000, 20000) };
    public static readonly (string id, int value, int price)[] GemItems = { ("gem_1", 10, 5000), ("gem_2", 30, 12000), ("gem_3", 80, 25000) };
    /// <summary>
    /// Song names double as clip names and as store button names. Song i sells as music_(i+1), an
    /// id that the Store scene's Song builder rebuilds separately.
    /// </summary>
    public static readonly string[] Songs = { "Song1", "Song2", "Song3" };

    /// <summary>
    /// Fills one root object with every manager component and its UI, then passes the root to
    /// B.Asset and returns the result. The otherGames object becomes the SytaVel product's prefab.
    /// </summary>
    public static GameObject Build(GameObject otherGames)
    {
        GameObject root = B.Obj("Managers", null);
        Transform t = root.transform;

        var main = root.AddComponent<MainManager>();
        main.MinDpi = 300; main.GoMenuPage = 1; main.FirstGiftCoin = 1000; main.RewardGem = 1; main.RewardCoin = 100;
        main.hour = "h"; main.minute = "min"; main.second = "s"; main.and = "and";
        Levels.Fill(root.AddComponent<LevelManager>());
        root.AddComponent<ImportManager>();

        var loader = root.AddComponent<SceneLoader>();
        loader.MainMusic = B.Audio("MainMusic", t, 120);
        loader.MainMusic.loop = true;
        var black = B.Make<RawImage>("BlackImage", t);
        black.gameObject.AddComponent<ShownByAnimator>();
        loader.BlackImageObj = black.gameObject;
        loader.BlackAnimator = B.Anim(black.gameObject);
        loader.PleaseWaitText = B.Txt("PleaseWait", black.transform, "Please wait...", false).gameObject;

        var shop = root.AddComponent<ShopManager>();
        shop.ValueRatio = shop.PriceRatio = shop.GemValueRatio = 1;
        shop.ShopMusics = Songs.Select(s => new ShopManager.StoreMusic { Name = s, Clip = B.Clip(s, 30) }).ToArray();
        // Song items: music_1, music_2 and music_3, each priced 3000, with the song's index 0 to 2
        // as the value.
        var songItems = Songs.Select((s, i) => (id: "music_" + (i + 1), value: i, price: 3000)).ToArray();
        // Nine shop items in order: three coin packs, three gem packs and three songs, each with
        // the sprite named by its id.
        shop.Items = CoinItems.Concat(GemItems).Concat(songItems)
            .Select(x => new ShopManager.Item { ItemId = x.id, Value = x.value, Price = x.price, Sprite = B.Sprite(x.id) }).ToArray();
        var store = root.AddComponent<StoreManager>();
        // Ten products: the nine items plus the subscription, each using the same string as item
        // id and store id. Only the three music items are non-consumable; coins, gems and the
        // subscription are consumable.
        store.ProductsArr = CoinItems.Select(x => (x.id, ShopItems.ItemCoin)).Concat(GemItems.Select(x => (x.id, ShopItems.ItemGem)))
            .Concat(songItems.Select(x => (x.id, ShopItems.ItemMusic))).Append((Subscription, ShopItems.Subscrib))
            .Select(x => new ProductData { ItemId = x.Item1, BazaarId = x.Item1, IsConsumable = x.Item2 != ShopItems.ItemMusic, Type = x.Item2 }).ToArray();
        // The purchase ids follow ProductsArr's order, so coin_1 comes first and the subscription
        // last.
        root.AddComponent<InAppPurchases>().productIds = store.ProductsArr.Select(p => p.ItemId).ToArray();

        var ads = root.AddComponent<AdManager>();
        ads.DistanceShowAd = 180; ads.DistanceShowSytaVel = 120;
        var ad = root.AddComponent<InterestialAdManager>();
        var tapsell = root.AddComponent<TapsellHelper>();
        tapsell.systemName = "Tapsell"; tapsell.tapsellKey = "YOUR_TAPSELL_KEY";
        // The interstitial manager gets a single ad system, the helper configured just above.
        ad.adSystems = new InterestialAdSystemBase[] { tapsell };
        var energy = root.AddComponent<EnergyManager>();
        // With EnergyMax at 100 and the difficulty dialog spending 10 energy per play, a full bar
        // covers ten plays.
        energy.DivideLongValue = 100000; energy.EnergyMax = 100; energy.ReChargeTime = 120;
        var portal = root.AddComponent<PortalManager>();
        portal.FacebookPage = "https://facebook.example/game";
        // Both language variants get the same bundle id here, and the SytaVel product gets it
        // again further down.
        portal.PersianBundleIdentifier = portal.EnglishBundleIdentifier = "com.example.game";
        portal.BazaarDeveloperId = "studio"; portal.AndroidPublisherName = portal.iOSDeveloperName = "Studio";
        root.AddComponent<CyvarexHelper>();

        var iap = root.AddComponent<CharkhooneIAP>();
        iap.dailySubscriptionItem = Subscription;
        var alraren = root.AddComponent<Alraren>();
        // Alraren is given the CharkhooneIAP instance that was just set to the subscription id.
        alraren.iap = iap;
        alraren.waitOverlay = B.Txt("WaitOverlay", t, "Please wait...", false).gameObject;
        // There are three intro lines. The last one speaks of the 48-hour free period that the
        // Loader scene's limited-time button also shows.
        alraren.introText = new[] { "Welcome! Play the santoor with the orchestra.", "Hit each note as it reaches the line.", "Subscribe to play every level, free for the first 48 hours." };
        alraren.inviteText = "Invite a friend";
        alraren.url = "https://alraren.example/game/";
        // The code panels and the waiting panel go under the managers root, not under the
        // HamrahAval object.
        HamrahAval(root.AddComponent<HamrahAval>(), t);

        var ui = root.AddComponent<UiManager>();
        var sub = B.Make<SubDialogWindow>("SubDialog", t);
        sub.MessageLine1Top = B.Txt("SubDialogTop", sub.transform);
        sub.MessageLine1Center = B.Txt("SubDialogCenter", sub.transform);
        sub.MessageLine2 = B.Txt("SubDialogLine2", sub.transform);
        // Both positive buttons carry the same OnPositiveButtonClick target string; only the
        // negative button's target differs.
        sub.CenterPositiveButtonObj = B.Btn(sub.transform, "SubDialog OnPositiveButtonClick");
        sub.SidePositiveButtonObj = B.Btn(sub.transform, "SubDialog OnPositiveButtonClick");
        sub.SideNegativeButtonObj = B.Btn(sub.transform, "SubDialog OnNegetiveButtonClick");
        ui.MySubDilog = sub;

        var need = B.Make<NotEnoughThing>("NotEnough", t);
        need.Page = B.Obj("NotEnoughPage", need.transform, false);
        need.TitleText = B.Txt("NotEnoughTitle", need.Page.transform);
        // Five titles and five tabs, paired by index: coins, gems, stars, crowns, tickets. Adding
        // a kind needs an entry in both.
        need.PageTitle = new[] { "Not enough coins", "Not enough gems", "Not enough stars", "Not enough crowns", "Not enough tickets" };
        // The tabs are NotEnoughTab1 to NotEnoughTab5 under the page, with i running from 0 to 4.
        need.EnoughTab = B.Many(5, i => B.Obj("NotEnoughTab" + (i + 1), need.Page.transform, false));
        B.Btn(need.Page.transform, "NotEnough OnGoToMiniStoreClick");
        B.Btn(need.Page.transform, "NotEnough OnFreeCoinClick");

        Events(root.AddComponent<EventService>(), t);
        Header(B.Make<MiniShopScript>("Header", t));

        // The SytaVel product gets the poster prefab passed into Build and the game's bundle id.
        var syta = B.Make<SytaVelProduct>("SytaVel", t);
        syta.prefab = otherGames;
        syta.bundleID = "com.example.game";
        return B.Asset(root);
    }

    /// <summary>
    /// Builds two parallel code panels, the plain one and the Pu one. Each has a label, a code
    /// text, a confirm button and a close button. A waiting text sits beside them under the same
    /// parent.
    /// </summary>
    static void HamrahAval(HamrahAval h, Transform t)
    {
        h.CodePanel = B.Obj("CodePanel", t, false);
        h.ConfirmLable = B.Txt("ConfirmLabel", h.CodePanel.transform);
        h.ConfirmText = B.Txt("ConfirmCode", h.CodePanel.transform);
        B.Btn(h.CodePanel.transform, "Managers ConfirmCode");
        B.Btn(h.CodePanel.transform, "Managers ClosConfirmPanel");
        h.PuCodePanel = B.Obj("PuCodePanel", t, false);
        h.PuConfirmLable = B.Txt("PuConfirmLabel", h.PuCodePanel.transform);
        h.PuConfirmText = B.Txt("PuConfirmCode", h.PuCodePanel.transform);
        B.Btn(h.PuCodePanel.transform, "Managers ConfirmPUCode");
        B.Btn(h.PuCodePanel.transform, "Managers ClosPuConfirmPanel");
        h.WaitingPanel = B.Txt("Waiting", t, "Please wait...", false).gameObject;
    }

    /// <summary>
    /// The event and deactive buttons share the EventButtons parent. The event page, and the
    /// deactive page with its next-in text, sit under the managers root.
    /// </summary>
    static void Events(EventService e, Transform t)
    {
        e.Parent = B.Obj("EventButtons", t);
        e.EventCanvas = B.Btn(e.Parent.transform, "Managers ShowEventPage", false);
        e.EventTimer = B.Txt("EventTimer", e.EventCanvas.transform);
        e.EventDeactive = B.Btn(e.Parent.transform, "Managers ShowDeactive", false);
        e.BaseDeactive = B.Obj("EventBaseDeactive", e.Parent.transform, false);
        var page = B.Make<EventDialogScript>("EventPage", t, false);
        B.Txt("EventText", page.transform, "Play a surprise level and win a gift!");
        page.StayTimerText = B.Txt("EventStayTime", page.transform);
        B.Btn(page.transform, "EventPage Accept");
        B.Btn(page.transform, "EventPage Close");
        e.EventPage = page.gameObject;
        e.DeactivePage = B.Obj("EventDeactivePage", t, false);
        e.DeactivepageText = B.Txt("EventNextIn", e.DeactivePage.transform);
        B.Btn(e.DeactivePage.transform, "Managers HideDeactivePage");
    }

    /// <summary>
    /// Builds three header parts under the MiniShopScript: the bar with counts and offer pages, a
    /// back/pause button, and the mini store with its tabs. The free coins page is built last.
    /// </summary>
    static void Header(MiniShopScript m)
    {
        Transform t = m.transform;
        GameObject bar = B.Obj("HeaderBar", t);
        bar.AddComponent<ShownByAnimator>();
        m.HeaderAnimator = B.Anim(bar);
        m.HeaderCoinText = B.Txt("Coins", bar.transform);
        m.HeaderGemText = B.Txt("Gems", bar.transform);
        m.HeaderBlitText = B.Txt("Tickets", bar.transform);
        m.HeaderCoinTextNumberChange = B.Txt("CoinsChange", bar.transform, "", false);
        m.HeaderGemTextNumberChange = B.Txt("GemsChange", bar.transform, "", false);
        m.HeaderBlitTextNumberChange = B.Txt("TicketsChange", bar.transform, "", false);
        // The G fields hold the game objects of the change texts just created; they are not new
        // objects.
        m.HeaderCoinTextNumberChangeG = m.HeaderCoinTextNumberChange.gameObject;
        m.HeaderGemTextNumberChangeG = m.HeaderGemTextNumberChange.gameObject;
        m.HeaderBlitTextNumberChangeG = m.HeaderBlitTextNumberChange.gameObject;
        // Each change text gets a HideAfter of 1.5 seconds.
        foreach (Text change in new[] { m.HeaderCoinTextNumberChange, m.HeaderGemTextNumberChange, m.HeaderBlitTextNumberChange }) change.gameObject.AddComponent<HideAfter>().Seconds = 1.5f;
        // Tab numbers are 1 for coins, 2 for tickets and 3 for gems, as the mini store buttons
        // below show. The bar lists them as 1, 3, 2 so they follow its coins, gems and tickets
        // texts.
        B.Btn(bar.transform, "Header OnTabClick 1");
        B.Btn(bar.transform, "Header OnTabClick 3");
        B.Btn(bar.transform, "Header OnTabClick 2");
        B.Btn(bar.transform, "Header OnFreeCoinsClick");
        m.CoinTakhfifPage = B.Obj("CoinOffer", bar.transform, false);
        m.CoinTakhfifText = B.Txt("CoinOfferText", m.CoinTakhfifPage.transform);
        m.GemTakhfifPage = B.Obj("GemOffer", bar.transform, false);
        m.GemTakhfifText = B.Txt("GemOfferText", m.GemTakhfifPage.transform);

        GameObject button = B.Obj("HeaderButton", t);
        button.AddComponent<ShownByAnimator>();
        m.ButtonAnimator = B.Anim(button);
        // A single button carries both icons; the back icon and the pause icon are separate
        // children of it.
        m.ButtonObj = B.Btn(button.transform, "Header OnBackPuzzClick");
        m.ButtonBackIcon = B.Img("BackIcon", m.ButtonObj.transform).gameObject;
        m.ButtonPauseIcon = B.Img("PauseIcon", m.ButtonObj.transform, false).gameObject;

        m.StorePage = B.Obj("MiniStore", t, false);
        Transform s = m.StorePage.transform;
        m.NormalColor = Color.white; m.SelectedColor = Color.green;
        m.CoinTabButton = B.Btn(s, "Header OnTabClick 1").GetComponent<Image>();
        m.TicketTabButton = B.Btn(s, "Header OnTabClick 2").GetComponent<Image>();
        m.GemTabButton = B.Btn(s, "Header OnTabClick 3").GetComponent<Image>();
        m.CoinTab = B.Obj("MiniCoins", s, false);
        for (int i = 0; i < CoinItems.Length; i++) StoreButton(m.CoinTab.transform, "MiniCoin" + (i + 1), StoreButtonScript.StoreItems.Coin, CoinItems[i].id);
        m.GemTab = B.Obj("MiniGems", s, false);
        for (int i = 0; i < GemItems.Length; i++) StoreButton(m.GemTab.transform, "MiniGem" + (i + 1), StoreButtonScript.StoreItems.Gem, GemItems[i].id);
        m.BlitTab = B.Obj("MiniTickets", s, false);
        m.BlitTab.AddComponent<MiniStoreTicketTab>();
        // The ticket tab's scroll field is a ScrollRect added to the store page itself. The Store
        // scene instead hands its own scene ScrollRect to the same tab type.
        m.BlitTab.AddComponent<TicketStoreTab>().MyScrollBar = m.StorePage.AddComponent<ScrollRect>();
        B.Txt("MiniTicketsText", m.BlitTab.transform, "50 tickets: 1 gem or 1000 coins");
        B.Btn(m.BlitTab.transform, "MiniTickets OnGemClick");
        B.Btn(m.BlitTab.transform, "MiniTickets OnCoinClick");

        var free = B.Make<FreeCoinPage>("FreeCoins", t, false);
        free.TelegramLink = "game_channel";
        B.Txt("FreeCoinsText", free.transform, "500 coins for following us");
        free.TelegramTick = B.Img("TelegramTick", free.transform).gameObject;
        free.InstagramTick = B.Img("InstagramTick", free.transform).gameObject;
        // Four buttons, each target built as FreeCoins plus the handler name.
        foreach (string b in new[] { "OnTelegramClick", "OnInstagramClick", "OnVideoAdClick", "OnCloseClick" }) B.Btn(free.transform, "FreeCoins " + b);
        m.FreeCoinsPage = free.gameObject;
    }

    /// <summary>A store button filled by StoreButtonScript from ShopManager's item.</summary>
    public static void StoreButton(Transform parent, string name, StoreButtonScript.StoreItems kind, string itemId)
    {
        // Child names are derived from name, so MiniCoin1 yields MiniCoin1Image, MiniCoin1Price
        // and the target MiniCoin1 OnButtonClick. The itemId links the button to the ShopManager
        // item with the same id.
        var b = B.Make<StoreButtonScript>(name, parent);
        Transform t = b.transform;
        b.MyItems = kind; b.ItemId = itemId;
        b.MyImage = B.Img(name + "Image", t);
        b.MyNameText = B.Txt(name + "Name", t);
        b.MyValueText = B.Txt(name + "Value", t);
        b.MyPriceText = B.Txt(name + "Price", t);
        // Value and price each get an offer object holding its text, plus a separate line object.
        b.MyOfferValueObj = B.Obj(name + "ValueOffer", t, false);
        b.MyOfferValueText = B.Txt(name + "OfferValue", b.MyOfferValueObj.transform);
        b.MyOfferValueLineObj = B.Obj(name + "ValueLine", t, false);
        b.MyOfferPriceObj = B.Obj(name + "PriceOffer", t, false);
        b.MyOfferPriceText = B.Txt(name + "OfferPrice", b.MyOfferPriceObj.transform);
        b.MyOfferPriceLineObj = B.Obj(name + "PriceLine", t, false);
        B.Btn(t, name + " OnButtonClick");
    }

    /// <summary>
    /// Builds the poster screen prefab: a 1280 by 720 canvas with landscape and portrait layouts.
    /// Each layout holds one poster and one download button with its text. Index 0 is landscape and
    /// index 1 is portrait in all three arrays.
    /// </summary>
    public static GameObject OtherGames()
    {
        var c = B.Make<OtherGamesSceneController>("OtherGames", null);
        c.canvasTransform = B.RT(c.gameObject);
        c.canvasTransform.sizeDelta = new Vector2(1280, 720);
        c.landscapeLayout = B.Obj("Landscape", c.transform);
        c.portraitLayout = B.Obj("Portrait", c.transform);
        GameObject[] layouts = { c.landscapeLayout, c.portraitLayout };
        c.gamePosters = B.Many(2, i => B.Img("Poster", layouts[i].transform));
        c.downloadButtons = B.Many(2, i => B.Btn(layouts[i].transform, "OtherGames DownloadButton_Click"));
        c.downloadTexts = B.Many(2, i => B.Txt("DownloadText", c.downloadButtons[i].transform));
        // The go-back button sits on the root and is shared by both layouts.
        B.Btn(c.transform, "OtherGames GoBackButton_Click");
        return B.Asset(c.gameObject);
    }
}
