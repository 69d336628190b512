// Scene 2 "Menu": MenuScene with the panels it switches (start, salons, level map) and its dialogs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MenuBuilder
{
    /// <summary>
    /// These are week bounds: week w holds levels FirstLevel[w] up to FirstLevel[w+1]-1. That gives
    /// 1-8, 9-17, 18-26, 27-35 and 36-45, so 45 levels in all; 46 only closes the last week.
    /// </summary>
    static readonly int[] FirstLevel = { 1, 9, 18, 27, 36, 46 };

    public static void Build()
    {
        // IamLoaded carries the scene number 2, just as the other builders give 0, 1, 4 and 5.
        B.Make<IamLoaded>("IamLoaded", null).LevelNumber = 2;
        var m = B.Make<MenuScene>("MenuScene", null);
        Transform t = m.transform;
        // Both event times are multiples of 3600: 14400 and 7200.
        m.DivideLongValue = 100000; m.ShowEvenetTime = 4 * 3600; m.StayEventTime = 2 * 3600;
        // Six candidate level numbers, all within the first three weeks.
        m.LevelsevenetRandom = new[] { 1, 2, 3, 9, 10, 18 };

        var start = B.Make<StartPanelScript>("StartPanel", t, false);
        foreach (string b in new[] { "OnStartClick", "OnStoreClick", "OnSettingsClick", "OnFreeCoinClick", "OnMobileClick", "OnRateClick", "OnExitClick" })
            B.Btn(start.transform, "StartPanel " + b);
        start.CoinAnimator = B.Anim(B.Obj("CoinAnimation", start.transform));
        start.lOGS = B.Txt("Logs", start.transform, "", false);
        // The subscribe and cancel buttons are children of the start panel but are held by
        // MenuScene.
        m.AlrarenSubscription = B.Btn(start.transform, "MenuScene OnAlrarenSubScriptionClick");
        m.AlrarenCancel = B.Btn(start.transform, "MenuScene OnAlrarenCancell");
        m.StartPanel = start.gameObject;
        var phone = B.Make<Phone>("Phone", t, false);
        phone.myGameObject = phone.gameObject;
        phone.myTransform = B.RT(phone.gameObject);
        B.Txt("PhoneTitle", phone.transform, "Phone");
        // The start panel reaches the Phone window through MyPhone.
        start.MyPhone = phone;

        var salons = B.Make<SalonSelectorPanelScript>("SalonSelector", t, false);
        salons.ActiveColor = Color.white; salons.DeactiveColor = new Color(0.5f, 0.5f, 0.5f, 1);
        salons.LightBackRectTransform = B.RT(B.Obj("LightBack", salons.transform));
        GameObject row = B.Obj("Salons", salons.transform);
        salons.SalonsContentRectTransform = B.RT(row);
        // Five salons, numbered 0 to 4, all in one row under the salons content.
        salons.MySalons = B.Many(5, i => Salon(i, row.transform));
        B.Btn(salons.transform, "SalonSelector OnBackClick");
        m.SalonSelector = salons.gameObject;

        var map = B.Make<LevelSelectorPanel>("LevelSelector", t, false);
        Transform mt = map.transform;
        map.StarsBoard = B.Txt("Stars", mt);
        map.CrownsBoard = B.Txt("Crowns", mt);
        map.EnergyBoard = B.Txt("Energy", mt);
        map.CoinText = B.Txt("MapCoins", mt);
        map.GemText = B.Txt("MapGems", mt);
        map.MyRaycaster = map.gameObject.AddComponent<GraphicRaycaster>();
        // The map's scrollbar array has a single entry.
        map.ScrollBar = new[] { B.Make<Scrollbar>("MapScrollbar", mt) };
        foreach (string b in new[] { "OnEnergyClick", "OnShopClick", "OnBackClick" }) B.Btn(mt, "LevelSelector " + b);
        GameObject content = B.Obj("LevelsContent", mt);
        m.SliderContentTransfrom = B.RT(content);
        map.Weeks = new GameObject[5];
        map.WeekScripts = new WeekScript[5];
        // Collects every week's buttons in week order.
        var all = new List<LevelsButtonScript>();
        for (int w = 0; w < 5; w++)
        {
            var week = B.Make<WeekScript>("Week" + (w + 1), content.transform, false);
            // The number of levels in week w is FirstLevel[w+1]-FirstLevel[w]; for week 0 that is
            // 9 - 1 = 8.
            int count = FirstLevel[w + 1] - FirstLevel[w];
            // k is the level's place in its week. Only the last place, k == count - 1, is built as
            // a concert, for example level 8 in the first week and level 45 in the fifth.
            week.MyButton = B.Many(count, k => Level(FirstLevel[w] + k, k, k == count - 1, week.transform));
            map.Weeks[w] = week.gameObject;
            map.WeekScripts[w] = week;
            all.AddRange(week.MyButton);
        }
        // Weeks and places both ascend, so index i here holds level i+1.
        m.AllLevelsButton = all.ToArray();
        m.LevelSelectorPanel = map.gameObject;

        var shop = B.Make<ShopDialogScript>("ShopDialog", t, false);
        shop.MytextBox = B.Txt("ShopText", shop.transform, "Win more stars, or get them in the store.");
        B.Btn(shop.transform, "ShopDialog OnCloseClick");
        m.ShopDialog = shop.gameObject;

        var hard = B.Make<DifficultyDialogScript>("DifficultyDialog", t, false);
        m.DifficultyDialogAniamtor = B.Anim(hard.gameObject);
        // Ties the Close clip at time 0.3 to a method named Close. DifficultyDialogScript has such
        // a method, and it deactivates the dialog.
        Engine.AddClipEvent(m.DifficultyDialogAniamtor, "Close", 0.3f, "Close");
        B.Txt("DifficultyText", hard.transform, "Choose the difficulty");
        // The arguments 1 and 2 are the two difficulties that OnDifficultyClick stores.
        B.Btn(hard.transform, "DifficultyDialog OnDifficultyClick 1");
        B.Btn(hard.transform, "DifficultyDialog OnDifficultyClick 2");
        B.Btn(hard.transform, "DifficultyDialog OnCloseClick");
        m.DificultyDialog = hard.gameObject;

        var energy = B.Make<EnergyDialogScript>("EnergyDialog", t, false);
        energy.TimeText = B.Txt("NextTicket", energy.transform);
        // The energy dialog closes through MenuScene.HideDialog, not through a method of its own.
        B.Btn(energy.transform, "MenuScene HideDialog");
        m.EnergyDialog = energy.gameObject;

        var settings = B.Make<SettingsDialogScript>("SettingsDialog", t, false);
        settings.VolumeSlider = B.Make<Slider>("VolumeSlider", settings.transform);
        settings.VolumeSlider.value = 1;
        // Every slider change calls OnChange, which takes no argument, so the value v is dropped.
        settings.VolumeSlider.onValueChanged.AddListener(v => settings.OnChange());
        settings.VersionSettingText = B.Txt("Version", settings.transform);
        foreach (string b in new[] { "OnCreditsClick", "OnCloseClick" }) B.Btn(settings.transform, "SettingsDialog " + b);
        m.SettingsDialog = settings.gameObject;

        var credits = B.Make<CreditsWindow>("CreditsDialog", t, false);
        credits.myGameObject = credits.gameObject;
        credits.contentTransform = B.RT(B.Obj("CreditsContent", credits.transform));
        B.Txt("CreditsText", credits.contentTransform, "Music, art and code by the game's team.");
        // The credits content runs between y -300 and y 300, a 600-unit span, at speed 30.
        credits.startY = -300; credits.endY = 300; credits.speed = 30;
        B.Btn(credits.transform, "CreditsDialog CloseButton_Click");
        m.CreditsDialog = credits.gameObject;

        m.EventCanvas = B.Obj("MenuEventCanvas", t, false);
        m.EventTimer = B.Txt("MenuEventTimer", m.EventCanvas.transform);
        m.EventPage = B.Obj("MenuEventPage", t, false);
        m.EventDeactive = B.Obj("MenuEventDeactive", t, false);
        m.PlzWaitObj = B.Txt("PleaseWait", t, "Please wait...", false).gameObject;
    }

    /// <summary>
    /// Salon i gets a button at x = 400*i, and its MyPos is the mirror, -400*i; salon 3 sits at
    /// 1200 with MyPos -1200. Unlocking costs 10*i gems, so salon 0 costs 0 and its label shows 0
    /// gems.
    /// </summary>
    static SalonSelectorPanelScript.Salon Salon(int i, Transform row)
    {
        GameObject b = B.Btn(row, "SalonSelector OnSalonClick " + i);
        B.RT(b).anchoredPosition = new Vector2(400 * i, 0);
        string name = "Salon" + (i + 1);
        GameObject lockIcon = B.Img(name + "Lock", b.transform).gameObject;
        return new SalonSelectorPanelScript.Salon
        {
            SalonNumber = i, NeededGemToUnlock = 10 * i, MyButton = b.GetComponent<Button>(), ButtonBack = b.GetComponent<Image>(),
            ButtonFront = B.Img(name, b.transform), GemDetails = B.Txt(name + "Price", b.transform, 10 * i + " gems").gameObject,
            MyLockIcon = lockIcon, MyLockAnimator = B.Anim(lockIcon), MyPos = new Vector2(-400 * i, 0), MyRectTransform = B.RT(b),
        };
    }

    /// <summary>A level button on the map: stars, gems, a concert's hard half's stars and gems, crown and lock.</summary>
    static LevelsButtonScript Level(int n, int k, bool concert, Transform week)
    {
        // n is the level number, k is its index within the week, and concert says whether it is
        // the week's last level.
        var b = B.Make<LevelsButtonScript>("Level" + n, week);
        Transform t = b.transform;
        string p = "Level" + n;
        b.LevelNumber = n;
        b.FirstButton = k == 0;
        // The content position falls by 160 per place: k = 0 gives y 1480 and k = 9 gives 40.
        b.MyContentPos = new Vector2(0, 1480 - 160 * k);
        GameObject button = B.Btn(t, p + " OnLevelClick");
        B.Txt(p + "Number", button.transform, n.ToString());
        b.MyButtun = button.GetComponent<Button>();
        b.ButtonImage = button.GetComponent<Image>();
        // Three sprites in a fixed order: concert, hard concert, locked.
        b.ButtonSprite = new[] { B.Sprite("Concert"), B.Sprite("ConcertHard"), B.Sprite("Locked") };
        b.StarObj = B.Many(3, i => B.Img(p + "Star" + (i + 1), t).gameObject);
        b.GemObjParent = B.Many(3, i => B.Obj(p + "GemSlot" + (i + 1), t));
        b.GemObj = B.Many(3, i => B.Img(p + "Gem" + (i + 1), b.GemObjParent[i].transform).gameObject);
        // Only the hard star and gem slots take the concert flag; the normal star and gem slots do
        // not.
        b.ExtraConcertStarObjParent = B.Many(3, i => B.Obj(p + "HardStarSlot" + (i + 1), t, concert));
        b.ExtraConcertStarObj = B.Many(3, i => B.Img(p + "HardStar" + (i + 1), b.ExtraConcertStarObjParent[i].transform).gameObject);
        b.ExtraConcertGemObjParent = B.Many(3, i => B.Obj(p + "HardGemSlot" + (i + 1), t, concert));
        b.ExtraConcertGemObj = B.Many(3, i => B.Img(p + "HardGem" + (i + 1), b.ExtraConcertGemObjParent[i].transform).gameObject);
        b.CrownObj = B.Img(p + "Crown", t).gameObject;
        // LockObj and LockImg are the same object.
        b.LockObj = b.LockImg = B.Img(p + "Lock", t).gameObject;
        b.LockAnimator = B.Anim(b.LockObj);
        b.LockObj.AddComponent<HiddenByClip>();
        // The lock's Open clip calls Hide at time 1; this pairs with the HiddenByClip component
        // added just above.
        Engine.AddClipEvent(b.LockAnimator, "Open", 1, "Hide");
        b.UnlockAnim = B.Obj(p + "Unlocking", t);
        b.UnlockAnimator = B.Anim(b.UnlockAnim);
        b.ActiveHalo = B.Img(p + "Halo", t).gameObject;
        return b;
    }
}
