/*
 * Runs the win screen after a level. On enable it reads this run's results from GameScene, works
 * out the coins earned and credits them to MainManager at once; after that, the animations are
 * display only. StarShow animates each newly taken star and then starts GemShow. GemShow animates
 * new gems and the crown, then sets StartAddCoin so Update counts the coin text up over two
 * seconds and reveals the buttons. A second tap on the skip button jumps that count to its end and
 * doubles the time scale, which Update and every navigation handler set back to 1.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WinPagePanelScript : MonoBehaviour
{
    /// <summary>
    /// Chosen in OnEnable from the level's gem count: 3 gives t3, 1 gives t1 and anything else t0.
    /// It decides which gem slots are shown, marked and animated.
    /// </summary>
    public GemState State = GemState.t0;
    public int StarAward;
    public int WinAward;
    public int CrownAward;

    public Image[] StarsBaseImage;
    public Image[] GemBaseImage;
    public Animator[] Stars;
    public Animator[] Gems;
    public GameObject[] GemObj;
    public GameObject Crown;
    public GameObject SavedCrownGameObject;
    public GameObject EndAnimationButton;
    public Text CoinText;
    public GameObject Buttons;
    public Sprite UsedStarSprite;
    public Sprite UsedGemSprite;
    public GameObject WinTextSingle;

    /// <summary>
    /// Best results already stored for this level; only items past these counts earn coins and play
    /// animations.
    /// </summary>
    public int SavedStar;
    public int SavedGem;
    public bool SavedCrown;
    /// <summary>
    /// Stars and gems taken in this run; OnEnable replaces these defaults.
    /// </summary>
    public int TakedStar = 3;
    public int TakedGem = 3;
    public int TakedCoin;
    public bool TakedCrown;
    public int Coin;
    public bool StartAddCoin = false;
    /// <summary>
    /// Seconds since coin counting began; Update divides it by 2 to get the count fraction, and
    /// OnEndAnimationClick sets it to 2 to finish at once.
    /// </summary>
    float t;
    /// <summary>
    /// Taps on the skip button; only the second one acts.
    /// </summary>
    int counterClick;
    public int LevelLength;
    public AudioSource[] StarsAudio;
    public AudioSource GemAudio;
    public AudioSource CrownAudio;
    public AudioSource CoinAudio;

    void OnEnable()
    {
        // LevelNumber is 1-based, hence the -1 index; the length of GemDarsad sets how many gems
        // the level has.
        LevelLength = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemDarsad.Length;
        TakedStar = GameScene.Instance.MyStarManager.TakedStarCount;
        TakedGem = GameScene.Instance.MyStarManager.TakedGemCount;
        TakedCrown = GameScene.Instance.TakedCrown;
        TakedCoin = GameScene.Instance.TakedCoin;
        SavedStar = GameScene.Instance.MyStarManager.WinPageStarCount;
        SavedGem = GameScene.Instance.MyStarManager.WinPageGemCount;
        SavedCrown = GameScene.Instance.MyStarManager.WinPageCrownTaked;

        if (LevelLength == 3)
        {
            State = GemState.t3;
            WinTextSingle.SetActive(false);
        }
        else if (LevelLength == 1)
        {
            State = GemState.t1;
            GemObj[0].SetActive(false);
            GemObj[2].SetActive(false);
            WinTextSingle.SetActive(false);
        }
        else
        {
            State = GemState.t0;
            GemObj[0].SetActive(false);
            GemObj[1].SetActive(false);
            GemObj[2].SetActive(false);
            WinTextSingle.SetActive(true);
        }
        // Only stars beyond the saved count pay StarAward: with 3 taken and 1 saved, i = 1 and 2
        // pay, adding 2 × StarAward.
        for (int i = 0; i < TakedStar; i++)
        {
            if (i > SavedStar - 1)
            {
                TakedCoin += StarAward;
            }
        }
        // The crown pays only the first time it is taken, while WinAward is added on every win.
        if (TakedCrown && SavedCrown == false)
            TakedCoin += CrownAward;
        TakedCoin += WinAward;

        // Slots earned in earlier runs get the used sprites, so only new items animate in.
        for (int i = 0; i < SavedStar; i++)
        {
            StarsBaseImage[i].sprite = UsedStarSprite;
        }
        if (State == GemState.t3)
        {
            for (int i = 0; i < SavedGem; i++)
            {
                GemBaseImage[i].sprite = UsedGemSprite;
            }
        }
        else
        {
            // With one gem the visible slot is the middle one, index 1.
            if (State == GemState.t1 && SavedGem > 0)
            {
                GemBaseImage[1].sprite = UsedGemSprite;
            }
        }
        if (SavedCrown)
        {
            SavedCrownGameObject.SetActive(true);
        }

        Buttons.SetActive(false);
        CoinText.text = "0";
        StartCoroutine(StarShow(0));
        // The coins are credited here, before any animation, so the counting in Update only
        // changes the text.
        MainManager.Instance.Coin += TakedCoin;
    }

    /// <summary>
    /// Forwards a fetched time to EventService; its Action&lt;DateTime&gt; shape matches the onDone
    /// callback of WorldTime.FetchUctTime.
    /// </summary>
    private void Timeaction(DateTime time)
    {
        EventService.Instance.EventShowService(time);
    }

    void Update()
    {
        if (StartAddCoin == true)
        {
            t += Time.deltaTime;
            // Lerp clamps at 1 and the int cast truncates, so Coin equals TakedCoin only once t
            // reaches 2 scaled seconds; for TakedCoin 50 at t = 1 the text shows 25.
            Coin = (int)Mathf.Lerp(0, TakedCoin, t / (2f));
            CoinText.text = Coin.ToString();

            if (CoinAudio.isPlaying == false)
            {
                CoinAudio.Play();
            }
            if (Coin == TakedCoin)
            {
                StartAddCoin = false;
                CoinText.text = Coin.ToString();
                Buttons.SetActive(true);
                // Undoes the double speed the skip button may have set.
                Time.timeScale = 1;
                EndAnimationButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// s is an extra pause after each star's sound; OnEnable passes 0.
    /// </summary>
    IEnumerator StarShow(float s)
    {
        yield return new WaitForSeconds(.2f);
        for (int i = 0; i < TakedStar; i++)
        {
            if (i > SavedStar - 1)
            {
                Stars[i].SetTrigger("Get");
                yield return new WaitForSeconds(.2f);
                StarsAudio[i].Play();
                yield return new WaitForSeconds(s);
            }
        }
        // Gems start only after every new star is shown, with 0.3 s between gems.
        StartCoroutine(GemShow(0.3f));
    }



    IEnumerator GemShow(float s)
    {

        if (State == GemState.t3)
        {

            for (int i = 0; i < TakedGem; i++)
            {
                if (i > SavedGem - 1)
                {
                    Gems[i].SetTrigger("Get");
                    GemAudio.Play();
                    yield return new WaitForSeconds(s);
                }
            }

        }
        else
        {
            if (TakedGem > 0)
            {
                if (TakedGem > SavedGem)
                {
                    Gems[1].SetTrigger("Get");
                    yield return new WaitForSeconds(s);
                }
            }
        }
        if (TakedCrown && SavedCrown == false)
        {
            Crown.SetActive(true);
            CrownAudio.Play();
        }
        // Hands over to Update, which counts the coins and then shows the buttons.
        StartAddCoin = true;
    }

    #region Moving Page Fuction

    public void OnNextClick()
    {
        GameScene.Instance.StopAllCoroutinesGameScene();
        GameScene.Instance.ChangeGameStates(GameStates.Load);
        // GoMenuPage tells the menu which page to open: 2 here, 1 from OnMainMenuClick.
        MainManager.Instance.GoMenuPage = 2;
        SceneLoader.Instance.LoadScene(Scenes.Menu);
        Time.timeScale = 1;
    }

    public void OnReStartClick()
    {
        // A retry needs 10 energy. Levels whose requisite is Coin or None also need RequisiteMin
        // coins, which are deducted; other requisites cost only energy. Energy is spent after the
        // reload is requested.
        if (EnergyManager.Instance.CanUseEnergy(10))
        {
            if (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Requisite == LevelRequisite.Coin || LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Requisite == LevelRequisite.None)
            {
                if (MainManager.Instance.Coin >= LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].RequisiteMin)
                {
                    MainManager.Instance.Coin -= LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].RequisiteMin;
                    GameScene.Instance.StopAllCoroutinesGameScene();
                    GameScene.Instance.ChangeGameStates(GameStates.Load);
                    SceneLoader.Instance.LoadScene(Scenes.GamePlay);
                    Time.timeScale = 1;
                    EnergyManager.Instance.UseEnergy(10);
                }
                else
                {
                    NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Coin);
                }
            }
            else
            {
                GameScene.Instance.StopAllCoroutinesGameScene();
                GameScene.Instance.ChangeGameStates(GameStates.Load);
                SceneLoader.Instance.LoadScene(Scenes.GamePlay);
                Time.timeScale = 1;
                EnergyManager.Instance.UseEnergy(10);
            }
        }
        else
        {
            NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Blit);
        }
    }

    public void OnMainMenuClick()
    {
        GameScene.Instance.StopAllCoroutinesGameScene();
        GameScene.Instance.ChangeGameStates(GameStates.Load);
        MainManager.Instance.GoMenuPage = 1;
        SceneLoader.Instance.LoadScene(Scenes.Menu);
        Time.timeScale = 1;
    }

    public void OnStoreClick()
    {
        GameScene.Instance.StopAllCoroutinesGameScene();
        GameScene.Instance.ChangeGameStates(GameStates.Load);
        SceneLoader.Instance.LoadScene(Scenes.Store);
        Time.timeScale = 1;
    }
    #endregion


    public void OnEndAnimationClick()
    {
        counterClick++;
        // The second tap sets t to 2, so the coin count ends on its next frame, or on its first
        // frame if counting has not begun. It also runs the remaining animations at double speed.
        if (counterClick == 2)
        {
            t = 2;
            Time.timeScale = 2;
            EndAnimationButton.SetActive(false);
        }
    }

    void OnDisable()
    {
        // Clears the EventService processing flag when the page closes.
        EventService.Instance.EventServiceProcess = false;
    }

}
