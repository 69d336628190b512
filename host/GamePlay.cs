// Scene 3 "GamePlay": GameScene with its panels and dialogs, the three note pools and lanes, the star bar,
// the audio, the characters, input and the tutorial; and the prefabs they instantiate.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GamePlay scene's objects are built in code, and each script's inspector fields are set
/// directly on the new components.
/// </summary>
public static class GamePlayBuilder
{
    public static void Build()
    {
        // LevelNumber 3 is the scene's build index: Game.Register adds Splash, Loader, Menu and
        // then GamePlay.
        B.Make<IamLoaded>("IamLoaded", null).LevelNumber = 3;
        var cam = B.Make<Camera>("Camera", null);
        cam.gameObject.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        // ~0 sets every bit of the UI_Layers mask.
        B.Make<InputManager>("Input", null).UI_Layers = ~0;
        B.Make<ToturialScript>("Tutorial", null);

        var g = B.Make<GameScene>("GameScene", null);
        Transform t = g.transform;
        g.ArrCam = new[] { cam };
        g.HeartValue = 6; g.GoodMoveMax = 10; g.CoinGiftNumber = 50; g.WaitTimeToNextMusicConcert = 3;
        g.PardeSprite = B.Make<SpriteRenderer>("Curtain", null);
        g.Goldon = new[] { B.Make<SpriteRenderer>("Goldon", null) };
        // The start line at z 1 and the end line at z -1 frame z 0, where NoteMotion brings a note
        // 2.2 s after it appears at speed 1.
        g.StartDetectLine = B.Obj("StartLine", null).transform;
        g.StartDetectLine.position = new Vector3(0, 0, 1);
        g.EndDetectLine = B.Obj("EndLine", null).transform;
        g.EndDetectLine.position = new Vector3(0, 0, -1);
        // Lanes copies StartDetectLine and EndDetectLine into each touch detector, so it must run
        // after both are set.
        Lanes(g);
        Audio();
        Characters();

        var bar = B.Make<StarBarScript>("StarBar", t);
        bar.ParentTransform = B.RT(bar.gameObject);
        bar.ParentTransform.sizeDelta = new Vector2(700, 40);
        // StarDarsad has one value per star (30, 60 and 90), matching the three stars built below.
        bar.StarDarsad = new[] { 30, 60, 90 };
        // These arrays line up by index: element i of StarsRenderer, StarsTransform and
        // StarsAnimator all belong to the object "BarStar" + (i + 1).
        bar.StarsRenderer = B.Many(3, i => B.Img("BarStar" + (i + 1), bar.transform));
        bar.StarsTransform = B.Many(3, i => B.RT(bar.StarsRenderer[i].gameObject));
        bar.StarsAnimator = B.Many(3, i => B.Anim(bar.StarsRenderer[i].gameObject));
        bar.StarsTaked = new bool[3];
        bar.StarActiveSprite = B.Sprite("Star"); bar.StarDeactiveSprite = B.Sprite("NoStar");
        bar.GemActiveSprite = B.Sprite("Gem"); bar.GemDeactiveSprite = B.Sprite("NoGem");
        // GemMark returns a prefab asset kept outside the scene, so the bar instantiates its gems
        // from it.
        bar.GemPrefab = GemMark();
        g.MyStarManager = bar;

        var wrong = B.Make<WrongCanvas>("Wrong", t);
        // The three miss marks start inactive.
        wrong.MyWrongImage = B.Many(3, i => B.Img("Wrong" + (i + 1), wrong.transform, false));
        wrong.MyWrong = B.Many(3, i => wrong.MyWrongImage[i].gameObject);
        // HideAfter restarts its timer in OnEnable, so every showing of a mark lasts a full 0.5 s
        // before it hides again.
        foreach (GameObject mark in wrong.MyWrong) mark.AddComponent<HideAfter>().Seconds = 0.5f;
        wrong.MyWrongTransform = B.Many(3, i => B.RT(wrong.MyWrong[i]));
        wrong.NormalWrongSprite = B.Sprite("Miss"); wrong.BadTouchSprite = B.Sprite("WrongTouch");
        // The three points at x -200, 0 and 200 are as many as the marks and the lanes.
        wrong.Line = new[] { new Vector2(-200, 0), new Vector2(0, 0), new Vector2(200, 0) };

        g.MistakeSlider = B.Make<Slider>("MistakeSlider", t);
        g.MoveBarSpriteTransform = B.RT(B.Img("MoveBar", t).gameObject);
        g.HeartGift = B.Img("HeartGift", t, false).gameObject;
        g.HeartGiftAnimator = B.Anim(g.HeartGift);
        g.CoinGift = B.Img("CoinGift", t, false).gameObject;
        // Both gifts start inactive, and HideAfter's default one second hides each of them a
        // second after it is shown.
        g.HeartGift.AddComponent<HideAfter>();
        g.CoinGift.AddComponent<HideAfter>();

        // Panels and dialogs are built inactive, so Screen and Find pass over them until the game
        // shows them.
        var startPage = B.Make<StartPageScript>("StartPanel", t, false);
        // The button's name is the command: "tap StartPanel OnStartGameClick" finds the object
        // StartPanel and calls OnStartGameClick on its StartPageScript.
        B.Btn(startPage.transform, "StartPanel OnStartGameClick");
        g.StartPanel = startPage.gameObject;
        var play = B.Make<GamePlayPanelScript>("GamePlayPanel", t, false);
        g.HeartValueText = B.Txt("Hearts", play.transform);
        B.Btn(play.transform, "GamePlayPanel OnPauseClick");
        g.GamePlayPanel = play.gameObject;

        var over = B.Make<GameOverPanelScript>("GameOver", t, false);
        over.CoinText = B.Txt("GameOverCoins", over.transform);
        over.MistakeText = B.Txt("GameOverMistakes", over.transform);
        over.ReStartButton = B.Btn(over.transform, "GameOver OnTryAgainClick");
        B.Btn(over.transform, "GameOver OnMainMenuClick");
        B.Btn(over.transform, "GameOver OnStoreClick");
        g.GameOverPanel = over.gameObject;

        var pay = B.Make<PayCoinDialogScript>("PayCoin", t, false);
        pay.NeededCoin = 100;
        // PayCoinText is a child of the pay button, so Screen lists the button as "[PayCoin
        // OnPayCoinClick]" and its label on a separate line.
        pay.PayCoinButtonText = B.Txt("PayCoinText", B.Btn(pay.transform, "PayCoin OnPayCoinClick").transform);
        pay.UnlockButtonObj = B.Btn(pay.transform, "PayCoin OnUnlockLevel");
        pay.SeeVideoAdsButton = B.Btn(pay.transform, "PayCoin OnWatchVideoClick");
        B.Btn(pay.transform, "PayCoin OnCancelClick");
        g.PayCoinDialog = pay.gameObject;

        var tapsell = B.Make<TapsellShowDialog>("TapsellDialog", t, false);
        B.Btn(tapsell.transform, "TapsellDialog OnShowTapsellClick");
        B.Btn(tapsell.transform, "TapsellDialog OnCancelClick");
        g.ShowTapsellDialog = tapsell.gameObject;

        var pause = B.Make<PauseDialogScript>("Pause", t, false);
        B.Btn(pause.transform, "Pause OnResumeClick");
        pause.MyRestartButton = B.Btn(pause.transform, "Pause OnRestartClick");
        // The pause script gets only the RectTransform of its main-menu button.
        pause.MyMainMenuButtonRect = B.RT(B.Btn(pause.transform, "Pause OnMainMenuClick"));
        g.PauseMenu = pause.gameObject;

        g.WinPagePanel = WinPage(t);
        g.ConcertWinPanel = ConcertWin(t);
        var hard = B.Make<ConcertPlayHardPanelScript>("PlayHard", t, false);
        B.Txt("PlayHardText", hard.transform, "Play the hard half too?");
        B.Btn(hard.transform, "PlayHard OnYesClick");
        B.Btn(hard.transform, "PlayHard OnNoClick");
        g.PlayHardPanel = hard.gameObject;
        // The loading page is a single inactive Text.
        g.LoadingPage = B.Txt("Loading", t, "Loading...", false).gameObject;
        g.EventMatchWinPanel = EventWin(t);

        // LearnPage is a plain object, so its button is named for GameScene: "tap GameScene
        // HideLearning" reaches the method on the GameScene object, not on the page.
        g.LearnPage = B.Obj("LearnPage", t, false);
        B.Txt("LearnText", g.LearnPage.transform, "Press left, down or right arrow as a note reaches the line of its lane.");
        B.Btn(g.LearnPage.transform, "GameScene HideLearning");

        var numbers = B.Make<NumberShowAgianScript>("Numbers", t, false);
        Animator countdown = B.Anim(numbers.gameObject);
        // UnscaledTime lets the countdown's Animator run while Time.timeScale is 0.
        countdown.updateMode = AnimatorUpdateMode.UnscaledTime;
        // The countdown's end is sent to OnEndAnimation through Engine.AddClipEvent, as
        // HiddenByClip gets Hide.
        Engine.AddClipEvent(countdown, "", 3, "OnEndAnimation");
        B.Txt("Countdown", numbers.transform, "3, 2, 1");
        // The game scene and the pay dialog share this one countdown object.
        g.Numbers = pay.Numbers = numbers.gameObject;
    }

    static void Lanes(GameScene g)
    {
        // One note prefab serves all three pools.
        GameObject note = Note();
        g.MyPointPool = new PointPool[3];
        g.MyTouchDetecters = new TouchDetecter[3];
        for (int i = 0; i < 3; i++)
        {
            // 2 * i - 2 puts the lanes at x -2, 0 and 2. Each lane's pool and touch detector share
            // that position.
            var x = new Vector3(2 * i - 2, 0, 0);
            var pool = B.Make<PointPool>("Lane" + (i + 1), null);
            pool.transform.position = x;
            pool.poolTransform = pool.transform;
            pool.prefab = note;
            // Each pool is given a count of 10.
            pool.count = 10;
            var touch = B.Make<TouchDetecter>("Touch" + (i + 1), null);
            touch.transform.position = x;
            // The collider's 2-unit width equals the lane spacing, so neighbouring lanes meet edge
            // to edge without overlapping.
            touch.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 20, 1);
            touch.gameObject.AddComponent<UiObject>().MyUI_Group = UiGroups.General;
            // The lane index casts straight to Line by value: 0, 1 and 2.
            touch.MyLine = (Line)i;
            touch.StartPos = g.StartDetectLine;
            touch.EndPos = g.EndDetectLine;
            // The hit and halo effects start inactive under the touch object.
            touch.MyNote = B.Obj("Hit", touch.transform, false);
            touch.MyNoteB = B.Obj("HitB", touch.transform, false);
            touch.MyHalo = B.Obj("HitHalo", touch.transform, false);
            touch.MyHaloB = B.Obj("HitHaloB", touch.transform, false);
            touch.Particles = B.Obj("HitParticles", touch.transform, false);
            touch.ParticlesB = B.Obj("HitParticlesB", touch.transform, false);
            g.MyPointPool[i] = pool;
            g.MyTouchDetecters[i] = touch;
        }
    }

    /// <summary>The note prefab; NoteMotion stands in for its animation clip.</summary>
    static GameObject Note()
    {
        var p = B.Make<PointScript>("Note", null);
        p._thisTransform = p.transform;
        // One Animator fills all three animator fields.
        p.ThisAnimator = p.SpriteAnimator = p.Button = B.Anim(p.gameObject);
        p.Note = p.gameObject.AddComponent<AudioSource>();
        p.MySpriteRenderer = p.gameObject.AddComponent<SpriteRenderer>();
        // MySprites are in the order plain note, coin note, heart note.
        p.MySprites = new[] { B.Sprite("Note"), B.Sprite("CoinNote"), B.Sprite("HeartNote") };
        var halo = B.Make<SpriteRenderer>("Halo", p.transform, false);
        halo.sprite = B.Sprite("Halo");
        p.Halo = halo.gameObject;
        p.Signal1 = B.Obj("Signal1", p.transform, false);
        p.Signal2 = B.Obj("Signal2", p.transform, false);
        // NoteMotion moves each note instance toward the lines.
        p.gameObject.AddComponent<NoteMotion>();
        return B.Asset(p.gameObject);
    }

    static void Audio()
    {
        var a = B.Make<AuidoManager>("Audio", null);
        Transform t = a.transform;
        // The santoor, gang and vocalist sources get no clip here.
        a.CurrentSantoorMusicPlayed = B.Make<AudioSource>("Santoor", t);
        a.CurrentOtherMusicPlayed = B.Make<AudioSource>("Gang", t);
        a.CurrentVoclistPlayed = B.Make<AudioSource>("Vocalist", t);
        // B.Audio makes a clip of seconds × 1000 samples at 1000 Hz, so 0.5 s gives 500 samples.
        a.MistakeAudio = B.Many(3, i => B.Audio("Mistake" + (i + 1), t, 0.5f));
        a.Encours = B.Many(2, i => B.Audio("Encore" + (i + 1), t, 2));
        a.VocalistThanks = B.Many(2, i => B.Audio("Thanks" + (i + 1), t, 2));
        a.DobareDobareAudio = B.Audio("AgainAgain", t, 2);
        a.SyncAnimator = B.Anim(a.gameObject);
        a.WaitToIdleVocalistTime = 0.5f; a.MuteTime = 0.5f;
    }

    /// <summary>
    /// The gang and the vocalist become prefab assets that CharactersManager holds. The santoori
    /// stays in the scene, found by its "Santoori" tag.
    /// </summary>
    static void Characters()
    {
        var c = B.Make<CharactersManager>("Characters", null);
        // The gang sits at x 3 and the vocalist at x -3, both at z 5.
        c.GangPos = new Vector3(3, 0, 5); c.VocalistPos = new Vector3(-3, 0, 5);
        var gang = B.Make<GangRefrenceCharacters>("Gang", null);
        gang.gameObject.AddComponent<SpriteRenderer>().sprite = B.Sprite("Gang");
        gang.MyTonbaki = Instrument("Tonbak", gang.transform);
        gang.MyVioloni = Instrument("Violin", gang.transform);
        gang.MyAkardeoni = Instrument("Accordion", gang.transform);
        c.GangPrefab = B.Asset(gang.gameObject);
        var singer = B.Make<VocalistRefrenceScript>("Vocalist", null);
        singer.MyVocalist = B.Anim(singer.gameObject);
        singer.gameObject.AddComponent<SpriteRenderer>().sprite = B.Sprite("Vocalist");
        singer.DahanObj = B.Make<SpriteRenderer>("Mouth", singer.transform).gameObject;
        singer.DahanObj.GetComponent<SpriteRenderer>().sprite = B.Sprite("Singing");
        c.VocalistPrefab = B.Asset(singer.gameObject);
        var santoori = B.Make<SantooriRefrenceCharacter>("Santoori", null);
        santoori.gameObject.tag = "Santoori";
        santoori.gameObject.AddComponent<SpriteRenderer>().sprite = B.Sprite("Santoori");
        santoori.MyBody = B.Anim(B.Obj("Body", santoori.transform));
        santoori.MyLeftHand = Hand("LeftHand", santoori.transform);
        santoori.MyRightHand = Hand("RightHand", santoori.transform);
    }

    static Animator Instrument(string name, Transform gang)
    {
        // With Bool "Finish" and Seen false, Screen treats the instrument as shown only while its
        // Animator's Finish is false. The Animator is added to the same object, as Hidden needs.
        var shown = B.Img(name, gang).gameObject.AddComponent<ShownByAnimator>();
        shown.Bool = "Finish";
        shown.Seen = false;
        return B.Anim(shown.gameObject);
    }

    static Animator Hand(string name, Transform santoori)
    {
        Image i = B.Img(name, santoori);
        i.sprite = B.Sprite("Stroke");
        // The stroke image starts disabled. ShownOnPlay enables it for 0.25 s each time the
        // Animator's Play bool is set.
        i.enabled = false;
        i.gameObject.AddComponent<ShownOnPlay>();
        return B.Anim(i.gameObject);
    }

    static GameObject GemMark()
    {
        var gem = B.Make<GemUiPrefab>("BarGem", null);
        gem.MyGem = gem.gameObject.AddComponent<Image>();
        gem.MyAnimator = B.Anim(gem.gameObject);
        // The gem mark becomes a prefab asset, kept outside every scene.
        return B.Asset(gem.gameObject);
    }

    static GameObject WinPage(Transform parent)
    {
        var w = B.Make<WinPagePanelScript>("WinPage", parent, false);
        Transform t = w.transform;
        w.WinAward = 100; w.StarAward = 50; w.CrownAward = 100;
        w.WinTextSingle = B.Txt("WinText", t, "Well played!").gameObject;
        // Stars, star images and star sounds line up by index. Gem i sits inside its slot object
        // GemObj[i].
        w.StarsBaseImage = B.Many(3, i => B.Img("WinStar" + (i + 1), t));
        w.Stars = B.Many(3, i => B.Anim(w.StarsBaseImage[i].gameObject));
        w.GemObj = B.Many(3, i => B.Obj("WinGemSlot" + (i + 1), t));
        w.GemBaseImage = B.Many(3, i => B.Img("WinGem" + (i + 1), w.GemObj[i].transform));
        w.Gems = B.Many(3, i => B.Anim(w.GemBaseImage[i].gameObject));
        w.Crown = B.Img("WinCrown", t, false).gameObject;
        w.SavedCrownGameObject = B.Img("WinSavedCrown", t, false).gameObject;
        w.UsedStarSprite = B.Sprite("StarWon"); w.UsedGemSprite = B.Sprite("GemWon");
        w.CoinText = B.Txt("WinCoins", t);
        w.EndAnimationButton = B.Btn(t, "WinPage OnEndAnimationClick");
        // The four end buttons sit in a group that starts inactive, so they can be tapped only
        // once the page activates it.
        w.Buttons = B.Obj("WinButtons", t, false);
        foreach (string b in new[] { "OnNextClick", "OnReStartClick", "OnMainMenuClick", "OnStoreClick" }) B.Btn(w.Buttons.transform, "WinPage " + b);
        w.StarsAudio = B.Many(3, i => B.Audio("StarSound" + (i + 1), t, 0.5f));
        w.GemAudio = B.Audio("GemSound", t, 0.5f); w.CrownAudio = B.Audio("CrownSound", t, 0.5f); w.CoinAudio = B.Audio("CoinSound", t, 0.5f);
        return w.gameObject;
    }

    static GameObject ConcertWin(Transform parent)
    {
        var w = B.Make<ConcertWinPage>("ConcertWin", parent, false);
        Transform t = w.transform;
        w.WinAward = 200; w.StarAward = 50; w.CrownAward = 200;
        B.Txt("ConcertWinText", t, "What a concert!");
        // Stars and gems count the easy half's three, then the hard half's three.
        string[] slot = { "Star1", "Star2", "Star3", "HardStar1", "HardStar2", "HardStar3" };
        w.StarsBaseImage = B.Many(6, i => B.Img("ConcertWin" + slot[i], t));
        w.Stars = B.Many(6, i => B.Anim(w.StarsBaseImage[i].gameObject));
        // A range on an array makes a new array. Its elements are the same Image and Animator
        // objects as entries 3 to 5, the hard half's stars.
        w.ConcertStarsBaseIamge = w.StarsBaseImage[3..];
        w.ConcertStars = w.Stars[3..];
        w.GemObj = B.Many(3, i => B.Obj("ConcertWinGemSlot" + (i + 1), t));
        // A slot holds its easy and hard gem: the page hides the slots of a level with fewer gems.
        w.GemBaseImage = B.Many(6, i => B.Img("ConcertWin" + slot[i].Replace("Star", "Gem"), w.GemObj[i % 3].transform));
        w.Gems = B.Many(6, i => B.Anim(w.GemBaseImage[i].gameObject));
        w.ConcertGemBaseImage = w.GemBaseImage[3..];
        w.ConcertGems = w.Gems[3..];
        w.Crown = B.Img("ConcertWinCrown", t, false).gameObject;
        w.SavedCrownGameObject = B.Img("ConcertWinSavedCrown", t, false).gameObject;
        w.UsedStarSprite = B.Sprite("StarWon"); w.UsedGemSprite = B.Sprite("GemWon");
        w.CoinText = B.Txt("ConcertWinCoins", t);
        w.EndAnimationButton = B.Btn(t, "ConcertWin OnEndAnimationClick");
        w.Buttons = B.Obj("ConcertWinButtons", t, false);
        foreach (string b in new[] { "OnNextClick", "OnReStartClick", "OnMainMenuClick", "OnStoreClick" }) B.Btn(w.Buttons.transform, "ConcertWin " + b);
        // Six star sounds line up with the six stars.
        w.StarsAudio = B.Many(6, i => B.Audio("ConcertStarSound" + (i + 1), t, 0.5f));
        w.GemAudio = B.Audio("ConcertGemSound", t, 0.5f); w.CrownAudio = B.Audio("ConcertCrownSound", t, 0.5f); w.CoinAudio = B.Audio("ConcertCoinSound", t, 0.5f);
        return w.gameObject;
    }

    static GameObject EventWin(Transform parent)
    {
        var e = B.Make<EventWinPageScript>("EventWin", parent, false);
        Transform t = e.transform;
        e.GiftButtonObj = B.Btn(t, "EventWin OnGiftButtonClick");
        // GiftButton and OkButton are the Button components of the objects just built.
        e.GiftButton = e.GiftButtonObj.GetComponent<Button>();
        e.GiftAnimator = B.Anim(e.GiftButtonObj);
        e.TextShow = B.Txt("GiftText", t);
        e.TextShowObj = e.TextShow.gameObject;
        e.OkButtonObj = B.Btn(t, "EventWin OnOkClick");
        e.OkButton = e.OkButtonObj.GetComponent<Button>();
        e.GiftMaxNumbers = 25;
        // The flying gift is a prefab with only a RectTransform. Its copies go under FlyingGifts.
        e.ObjectsPrefs = B.Asset(B.Obj("FlyingGift", null));
        e.ParentObjets = B.Obj("FlyingGifts", t).transform;
        e.ShowUpPanel = B.Obj("ShowUp", t, false);
        e.ShowUpText = B.Txt("ShowUpText", e.ShowUpPanel.transform);
        e.ShowUpImage = B.Img("ShowUpImage", e.ShowUpPanel.transform);
        // ShowUpSprites are ordered coins, then tickets.
        e.ShowUpSprites = new[] { B.Sprite("Coins"), B.Sprite("Tickets") };
        e.GemObject = B.Img("GiftGem", t, false).gameObject;
        e.GemAnimator = B.Anim(e.GemObject);
        e.GemAudioSource = B.Audio("GiftGemSound", t, 0.5f);
        return e.gameObject;
    }
}

/// <summary>Stands in for a note's animation clip: from where it appears it moves toward lower z at its
/// Animator's speed, reaching the middle of the hit window (z 0, between the lines at 1 and -1) 2.2 s after
/// it appears at speed 1.</summary>
public class NoteMotion : MonoBehaviour
{
    /// <summary>
    /// StartZ is 5 × 2.2 = 11. Moving 5 units a second at speed 1, a note takes 11 / 5 = 2.2 s to
    /// reach z 0, and 1.1 s at speed 2.
    /// </summary>
    public const float Speed = 5, StartZ = Speed * 2.2f;
    Animator animator;

    /// <summary>
    /// The Animator is looked up once, so the note must carry one; the note prefab does.
    /// </summary>
    void Awake() { animator = GetComponent<Animator>(); }
    /// <summary>
    /// The position resets on every enable, so a reused pooled note starts over at local z 11 with
    /// x and y at 0.
    /// </summary>
    void OnEnable() { transform.localPosition = new Vector3(0, 0, StartZ); }
    /// <summary>
    /// The step scales with the Animator's speed, so speed 0 holds the note still.
    /// </summary>
    void Update() { transform.localPosition += new Vector3(0, 0, -Speed * animator.speed * Time.deltaTime); }
}
