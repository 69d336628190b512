/*
 * Runs the win screen shown after a level, including levels that carry extra concert stars and
 * gems. After a short delay it reads the level record and the star manager's pre-match counts. It
 * then works out the coin reward and credits it at once. A chain of coroutines animates new stars,
 * then new gems, then the crown. The last step sets StartAddCoin so Update counts the coin text up
 * over about two seconds, and only when that count reaches the total are the buttons shown and
 * time scale reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;




public class ConcertWinPage : MonoBehaviour
{
    /// <summary>
    /// Coins paid for each star earned beyond the saved count; WinAward is added on every win and
    /// CrownAward only for a first crown.
    /// </summary>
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
    public int SavedConcertStar;
    public int SavedConcertGem;
    public int TakedConcertStar;
    public int TakedConcertGeml;
    public Image[] ConcertStarsBaseIamge;
    public Image[] ConcertGemBaseImage;
    public Animator[] ConcertStars;
    public Animator[] ConcertGems;
    public GameObject[] ConcertGemObj;


    public int SavedStar; //Saved Star that saved in place.

    public int SavedGem;
    public bool SavedCrown;

    public int TakedCoin;
    public bool TakedCrown;

    public int Coin;

    public bool StartAddCoin;
    /// <summary>
    /// Seconds since the coin count started; Update lerps over t / 2, so the count is complete once
    /// t reaches 2.
    /// </summary>
    float t;
    /// <summary>
    /// Counts taps on the skip button; only the second tap acts.
    /// </summary>
    int counterClick;
    public GemState State = GemState.t0;

    public int LevelLength;
    public int TakedStar = 3;//Taked Star that taked in this match.
    public int TakedGem = 3;//Taked Gem that taked in this match.

    public AudioSource[] StarsAudio;
    public AudioSource GemAudio;
    public AudioSource CrownAudio;
    public AudioSource CoinAudio;

    private void OnEnable()
    {
        // The 0.1 second delay lets the level data and the star manager's win-page counts be set
        // before they are read.
        StartCoroutine(WaitForEnable(0.1f));
    }
    IEnumerator WaitForEnable(float s)
    {
        yield return new WaitForSeconds(s);

        // Level records are zero-based while LevelNumber is one-based, hence the - 1 here and
        // below.
        LevelLength = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemDarsad.Length;
        TakedStar = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Stars;
        TakedGem = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Gems;
        TakedCrown = GameScene.Instance.TakedCrown;
        TakedCoin = GameScene.Instance.TakedCoin;

        SavedStar = GameScene.Instance.MyStarManager.WinPageStarCount;
        SavedGem = GameScene.Instance.MyStarManager.WinPageGemCount;
        SavedCrown = GameScene.Instance.MyStarManager.WinPageCrownTaked;


        SavedConcertStar = GameScene.Instance.MyStarManager.WinPageStarConcertCount;
        SavedConcertGem = GameScene.Instance.MyStarManager.WinPageGemConcertCount;

        TakedConcertGeml = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemHardConcert;
        TakedConcertStar = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].StarsConcert;

        // Concert stars and gems are folded into both the saved and the taken totals, so every
        // later comparison treats them as extra slots after the normal ones.
        SavedStar = SavedStar + SavedConcertStar;
        SavedGem = SavedGem + SavedConcertGem;
        TakedGem = TakedGem + TakedConcertGeml;
        TakedStar = TakedStar + TakedConcertStar;


        // The number of gem entries in the level picks the layout: three shows all gem slots, one
        // keeps only the middle slot at index 1, and any other count hides them all.
        if (LevelLength == 3)
        {
            State = GemState.t3;
        }
        else if (LevelLength == 1)
        {
            State = GemState.t1;
            GemObj[0].SetActive(false);
            GemObj[2].SetActive(false);
        }
        else
        {
            State = GemState.t0;
            GemObj[0].SetActive(false);
            GemObj[1].SetActive(false);
            GemObj[2].SetActive(false);
        }

        // Each star index at or above SavedStar is new and pays StarAward; with TakedStar 4,
        // SavedStar 2 and StarAward 50, indexes 2 and 3 pay, adding 100. If no more stars were
        // taken than were saved, nothing is added.
        for (int i = 0; i < TakedStar; i++)
        {
            if (i > SavedStar - 1)
            {
                TakedCoin += StarAward;
            }
        }
        if (TakedCrown && !SavedCrown)
        {
            TakedCoin += CrownAward;
        }
        TakedCoin += WinAward;

        // Slots earned before this match get the used sprite so only new ones animate in.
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
        else if (State == GemState.t1)
        {
            if (SavedGem > 0)
            {
                GemBaseImage[1].sprite = UsedGemSprite;
            }
        }
        if (SavedCrown)
        {
            SavedCrownGameObject.SetActive(true);
        }

        // The buttons stay hidden until Update finishes the coin count.
        Buttons.SetActive(false);
        CoinText.text = "0";
        StartCoroutine(StarShow(0f));
        // The whole reward is credited here, before any animation runs, so it does not depend on
        // the animation finishing.
        MainManager.Instance.Coin += TakedCoin;
    }

    private void Timeaction(System.DateTime time)
    {
        EventService.Instance.EventShowService(time);
    }

    void Update()
    {
        if (StartAddCoin)
        {
            t += Time.deltaTime;
            // Mathf.Lerp clamps its factor to 1, so with TakedCoin 300 the text shows 150 at t = 1
            // and stays at 300 from t = 2 on; the stop check below relies on that clamp to hit the
            // exact total.
            Coin = (int)Mathf.Lerp(0, TakedCoin, t / 2);
            CoinText.text = Coin.ToString();

            if (!CoinAudio.isPlaying)
            {
                CoinAudio.Play();
            }

            if (Coin == TakedCoin)
            {
                StartAddCoin = false;
                CoinText.text = Coin.ToString();
                Buttons.SetActive(true);
                // Restores normal speed in case the skip button doubled it.
                Time.timeScale = 1;
                EndAnimationButton.SetActive(false);
            }
        }
    }

    IEnumerator StarShow(float s)
    {
        // Only stars past SavedStar animate, in index order; each waits 0.4 seconds before its
        // sound and then s more, so stars, gems and crown play strictly one after another.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < TakedStar; i++)
        {
            if (i > SavedStar - 1)
            {
                Debug.Log(i);
                Stars[i].SetTrigger("Get");
                yield return new WaitForSeconds(0.4f);
                StarsAudio[i].Play();

                yield return new WaitForSeconds(s);
            }
        }
        StartCoroutine(GemShow(0.3f));
    }

    IEnumerator GemShow(float s)
    {
        // With three gem slots each new gem animates like the stars; in the other layouts one
        // trigger on the middle slot, Gems[1], stands for any new gem.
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
        else if (TakedGem > 0 && TakedGem > SavedGem)
        {
            Gems[1].SetTrigger("Get");

            yield return new WaitForSeconds(s);
        }
        if (TakedCrown && !SavedCrown)
        {
            Crown.SetActive(true);
            CrownAudio.Play();
        }
        // Hands over to Update, which starts counting coins on the next frame.
        StartAddCoin = true;
    }

    public void OnNextClick()
    {
            // The first time this level's flag is unset it is stored and the menu opens on page 2;
            // later finishes open page 3. Both paths stop the game scene's coroutines and reset
            // time scale.
            if (!LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FirstUseConcert)
            {
                LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FirstUseConcert = true;
                GameScene.Instance.StopAllCoroutinesGameScene();
                GameScene.Instance.ChangeGameStates(GameStates.Load);
                MainManager.Instance.GoMenuPage = 2;
                SceneLoader.Instance.LoadScene(Scenes.Menu);
                Time.timeScale = 1;
            }
            else
            {
                GameScene.Instance.StopAllCoroutinesGameScene();
                GameScene.Instance.ChangeGameStates(GameStates.Load);
                MainManager.Instance.GoMenuPage = 3;
                SceneLoader.Instance.LoadScene(Scenes.Menu);
                Time.timeScale = 1;
            }
    }

    public void OnReStartClick()
    {
        GameScene.Instance.StopAllCoroutinesGameScene();
        GameScene.Instance.ChangeGameStates(GameStates.Load);
        SceneLoader.Instance.LoadScene(Scenes.GamePlay);
        Time.timeScale = 1;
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

    public void OnEndAnimationClick()
    {
        // Setting t to 2 makes the next counted frame reach the full total, and a time scale of 2
        // speeds up any star or gem waits still pending. If the coin count has not started yet, it
        // finishes on its first frame.
        counterClick++;
        if (counterClick==2)
        {
            t = 2;
            Time.timeScale = 2;
            EndAnimationButton.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // Clears the event service's processing flag whenever the page is hidden.
        EventService.Instance.EventServiceProcess = false;
    }
}
