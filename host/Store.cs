// Scene 4 "Store": StoreScene and its four tabs (songs, coins, gems, tickets); links to more games, the rate
// page and the social page (PortalManager on the managers prefab).
using UnityEngine;
using UnityEngine.UI;

public static class StoreBuilder
{
    public static void Build()
    {
        B.Make<IamLoaded>("IamLoaded", null).LevelNumber = 4;
        var s = B.Make<StoreScene>("StoreScene", null);
        Transform t = s.transform;
        string[] tabs = { "Songs", "Coins", "Gems", "Tickets" };
        // Four tab buttons, each with a ChangeTabState index from 0 to 3 and a Selected image. The
        // indices follow the TabsObj order below.
        s.SelectImg = B.Many(4, i => B.Img(tabs[i] + "Selected", B.Btn(t, "StoreScene ChangeTabState " + i).transform, false).gameObject);
        GameObject content = B.Obj("StoreContent", t);
        s.MyContentTransform = B.RT(content);
        var scroll = s.gameObject.AddComponent<ScrollRect>();
        // The ScrollRect's content is the store content, which holds all four tabs.
        scroll.content = s.MyContentTransform;

        var songs = B.Make<StoreMusicTabScript>("StoreSongs", content.transform, false);
        songs.MaxTimePlay = 10;
        songs.MyAudioSource = songs.gameObject.AddComponent<AudioSource>();
        // One song button is built per entry of Managers.Songs, so that list decides how long the
        // tab is.
        for (int i = 0; i < Managers.Songs.Length; i++) Song(i, songs);
        GameObject coins = B.Obj("StoreCoins", content.transform, false);
        // The coin and gem buttons come from Managers.StoreButton and are named StoreCoin1 to
        // StoreCoin3 and StoreGem1 to StoreGem3.
        for (int i = 0; i < Managers.CoinItems.Length; i++) Managers.StoreButton(coins.transform, "StoreCoin" + (i + 1), StoreButtonScript.StoreItems.Coin, Managers.CoinItems[i].id);
        GameObject gems = B.Obj("StoreGems", content.transform, false);
        for (int i = 0; i < Managers.GemItems.Length; i++) Managers.StoreButton(gems.transform, "StoreGem" + (i + 1), StoreButtonScript.StoreItems.Gem, Managers.GemItems[i].id);
        var tickets = B.Make<TicketStoreTab>("StoreTickets", content.transform, false);
        // The ticket tab gets the scene's ScrollRect.
        tickets.MyScrollBar = scroll;
        B.Txt("TicketsText", tickets.transform, "50 tickets: 1 gem or 1000 coins");
        B.Btn(tickets.transform, "StoreTickets OnGemClick");
        B.Btn(tickets.transform, "StoreTickets OnCoinClick");
        // The order is songs, coins, gems, tickets, matching tab indices 0 to 3.
        s.TabsObj = new[] { songs.gameObject, coins, gems, tickets.gameObject };
        GameObject links = B.Obj("StoreLinks", t);
        foreach (string b in new[] { "OpenMoreGames", "OpenRatePage", "OpenFacebookPage" }) B.Btn(links.transform, "Managers " + b);
    }

    /// <summary>
    /// Song i's ItemId, music_(i+1), has to match the id Managers.Build gives that song in the shop
    /// items and the products.
    /// </summary>
    static void Song(int i, StoreMusicTabScript tab)
    {
        string name = Managers.Songs[i];
        var b = B.Make<MusicButtonStoreScript>(name, tab.transform);
        b.Number = i;
        b.ItemId = "music_" + (i + 1);
        b.MyTab = tab;
        b.PanelImage = b.gameObject.AddComponent<Image>();
        b.ActiveColor = Color.white; b.DeactiveColor = new Color(0.5f, 0.5f, 0.5f, 1);
        b.ButtonText = B.Txt(name + "Button", b.transform);
        b.PriceText = B.Txt(name + "Price", b.transform);
        b.LockObj = B.Img(name + "Lock", b.transform).gameObject;
        B.Btn(b.transform, name + " OnPlayClick");
        B.Btn(b.transform, name + " OnPurchasClick");
    }
}
