/*
 * Drives the in-game progress bar of stars and gems for the current level. Start copies the
 * level's saved records into cached fields, places the three stars and one gem icon per GemDarsad
 * entry at percentages of the bar's width, and lights the ones already earned. During play SetStar
 * and SetGem light the next unearned item, and the Save methods count lit items back into the
 * level record and credit MyGem with any increase. RefreshMode sets ConcertCatch, so normal counts
 * are stashed and only written back by the hard-concert save methods. In an event match Start just
 * hides the stars and SetStar and SetGem do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarBarScript : MonoBehaviour
{
    /// <summary>
    /// Star positions as percentages of the bar width; Start reads indices 0 to 2.
    /// </summary>
    public int[] StarDarsad;

    public RectTransform ParentTransform;

    public RectTransform[] StarsTransform;

    public Image[] StarsRenderer;

    public Sprite StarActiveSprite;

    public Sprite StarDeactiveSprite;

    /// <summary>
    /// Which stars are lit; read by GoingToLineNumber, the counters and the Save methods.
    /// </summary>
    public bool[] StarsTaked;

    bool[] StarsTakedBackUp;

    public Animator[] StarsAnimator;

    public int WinPageStarCount;

    public int WinPageStarConcertCount;

    /// <summary>
    /// Replaced in Start by a copy of the level's gem percentages; its length sets how many gem
    /// icons are created.
    /// </summary>
    public int[] GemDarsad;

    public GameObject GemPrefab;

    public GemUiPrefab[] GemScripts;

    public RectTransform[] GemTrasnform;

    public Image[] GemRenderer;

    public Sprite GemActiveSprite;

    public Sprite GemDeactiveSprite;

    public bool[] GemTaked;

    bool[] GemTakedBackUp;

    public Animator[] GemAnimator;

    public int WinPageGemCount;

    public int WinPageGemConcertCount;

    /// <summary>
    /// Records as they stood before this play, used as the baseline for the gem credit in the Save
    /// methods.
    /// </summary>
    public int StarCashSave;

    public int StarConcertCashSave;

    public int GemCashSave;

    public int GemConcertCashSave;

    public bool SaveData;

    public bool SaveDataConcert;

    public bool WinPageCrownTaked;

    /// <summary>
    /// While true, SaveStarsData and SaveGemData keep their counts in StarEasyCatch and
    /// GemEasyCatch instead of the level record.
    /// </summary>
    public bool ConcertCatch;

    /// <summary>
    /// Normal-mode counts held until the hard-concert save methods write them back.
    /// </summary>
    public int StarEasyCatch;

    public int GemEasyCatch;
    private float width;
    // Use this for initialization
    void Start()
    {
        
        // LevelNumber is 1-based, so every record lookup uses LevelNumber - 1.
        if (!MainManager.Instance.EventMatch)
        {
            StarCashSave = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Stars;
            StarConcertCashSave = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].StarsConcert;
            GemCashSave = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Gems;
            GemConcertCashSave = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemHardConcert;
            WinPageStarCount = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Stars;
            WinPageGemCount = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Gems;
            WinPageCrownTaked = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Crown;
            WinPageGemConcertCount = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemHardConcert;
            WinPageStarConcertCount = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].StarsConcert;
            width = ParentTransform.sizeDelta.x;
            // Each star's x is its percentage of the bar width, and its y is kept.
            StarsTransform[0].anchoredPosition = new Vector2(Converter(StarDarsad[0], width), StarsTransform[0].anchoredPosition.y);
            StarsTransform[1].anchoredPosition = new Vector2(Converter(StarDarsad[1], width), StarsTransform[1].anchoredPosition.y);
            StarsTransform[2].anchoredPosition = new Vector2(Converter(StarDarsad[2], width), StarsTransform[2].anchoredPosition.y);
            // Star i is lit while i is within the saved count, e.g. 2 saved stars light indices 0
            // and 1 and leave index 2 dark.
            for (int i = 1; i < StarsRenderer.Length + 1; i++)
            {
                if (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Stars >= i)
                {
                    StarsRenderer[i - 1].sprite = StarActiveSprite;
                    StarsTaked[i - 1] = true;
                }
                else
                {
                    StarsRenderer[i - 1].sprite = StarDeactiveSprite;
                    StarsTaked[i - 1] = false;
                }
            }
            StarsTakedBackUp = new bool[StarsTaked.Length];
            for (int i = 0; i < StarsTaked.Length; i++)
            {
                StarsTakedBackUp[i] = StarsTaked[i];
            }
            // A new array filled element by element, so later writes to GemDarsad here leave the
            // level's array unchanged.
            GemDarsad = new int[LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemDarsad.Length];
            for (int i = 0; i < LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemDarsad.Length; i++)
            {
                GemDarsad[i] = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemDarsad[i];
            }
            GemTrasnform = new RectTransform[GemDarsad.Length];
            GemRenderer = new Image[GemDarsad.Length];
            GemTaked = new bool[GemDarsad.Length];
            GemScripts = new GemUiPrefab[GemDarsad.Length];
            GemAnimator = new Animator[GemDarsad.Length];
            for (int i = 0; i < GemDarsad.Length; i++)
            {
                // Each gem icon is made from the prefab and reparented under the bar. It is then
                // placed at its percentage of the width at y -3, with scale set back to 1 after
                // reparenting.
                GemTrasnform[i] = Instantiate(GemPrefab, StarsTransform[0].anchoredPosition, StarsTransform[0].rotation).GetComponent<RectTransform>();
                GemTrasnform[i].parent = ParentTransform;
                GemTrasnform[i].anchoredPosition = new Vector2(Converter(GemDarsad[i], width),-3);
                GemTrasnform[i].localScale = new Vector3(1, 1, 1);
                GemScripts[i] = GemTrasnform[i].GetComponent<GemUiPrefab>();
                GemRenderer[i] = GemScripts[i].MyGem;
                GemAnimator[i] = GemScripts[i].MyAnimator;
            }

            for (int i = 1; i < GemRenderer.Length + 1; i++)
            {
                if (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Gems >= i)
                {
                    UnityEngine.Debug.Log(i + "Active");
                    GemRenderer[i - 1].sprite = GemActiveSprite;
                    GemTaked[i - 1] = true;

                }
                else
                {
                    UnityEngine.Debug.Log(i + "DeActive");
                    GemRenderer[i - 1].sprite = GemDeactiveSprite;
                    GemTaked[i - 1] = false;
                }
                // Clears concert mode so later saves go to the normal record.
                ConcertCatch = false;
            }

            GemTakedBackUp = new bool[GemTaked.Length];
            for (int i = 0; i < GemTaked.Length; i++)
            {
                GemTakedBackUp[i] = GemTaked[i];
            }
        }
        else
        {
            // Event matches show no stars.
            for (int i = 0; i < StarsTransform.Length; i++)
            {
                StarsTransform[i].gameObject.SetActive(false);

            }
        }
    }

    /// <summary>
    /// Turns a percentage into a distance along width w, e.g. d 25 with w 800 gives 200.
    /// </summary>
    public float Converter(int d, float w)
    {
        return (w / 100) * d;
    }


    /// <summary>
    /// Lights the first unlit star and fires its TakedStar animation trigger.
    /// </summary>
    public void SetStar()
    {
        if (!MainManager.Instance.EventMatch)
        {
            UnityEngine.Debug.Log(GoingToLineNumber);
            StarsRenderer[GoingToLineNumber - 1].sprite = StarActiveSprite;
            StarsAnimator[GoingToLineNumber - 1].SetTrigger("TakedStar");
            StarsTaked[GoingToLineNumber - 1] = true;
        }
    }

    /// <summary>
    /// Lights the gem chosen by GoingGemLine and fires its TakedGem trigger.
    /// </summary>
    public void SetGem()
    {
        if (!MainManager.Instance.EventMatch)
        {
            GemRenderer[GoingGemLine - 1].sprite = GemActiveSprite;
            GemAnimator[GoingGemLine - 1].SetTrigger("TakedGem");
            GemTaked[GoingGemLine - 1] = true;
        }
    }

    /// <summary>
    /// Counts lit stars. Outside concert mode the count replaces the level's star record; in
    /// concert mode it is kept in StarEasyCatch for SaveStarsConcertHardData.
    /// </summary>
    public void SaveStarsData()
    {
        int staredNum=0;

        for (int i = 0; i < StarsTaked.Length; i++)
        {
            if (StarsTaked[i])
            {
                staredNum++;
            }
        }
        if (!ConcertCatch)
        {
            LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Stars = staredNum;
        }
        else
        {
            StarEasyCatch = staredNum;
        }
    }

    /// <summary>
    /// Writes the lit count as the hard-concert star record and, in concert mode, restores the
    /// normal count stashed by SaveStarsData.
    /// </summary>
    public void SaveStarsConcertHardData()
    {
        int staredNum = 0;

        for (int i = 0; i < StarsTaked.Length; i++)
        {
            if (StarsTaked[i])
            {
                staredNum++;
            }
        }
        LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].StarsConcert = staredNum;

        if (ConcertCatch)
        {
            LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Stars = StarEasyCatch;
        }
    }

    /// <summary>
    /// Outside concert mode the lit count becomes the level's gem record, and MyGem is credited
    /// with its difference from the count cached at Start. For example, 2 cached and 4 now adds 2.
    /// </summary>
    public void SaveGemData()
    {
        int gemNum = 0;

        for (int i = 0; i < GemTaked.Length; i++)
        {
            if (GemTaked[i])
            {
                gemNum++;
            }
        }
        if (!ConcertCatch)
        {
            LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Gems = gemNum;
            Debug.Log(MainManager.Instance.MyGem);
            Debug.Log(LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Gems);
            Debug.Log(GemCashSave);
            MainManager.Instance.MyGem += (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Gems - GemCashSave);
        }
        else
        {
            GemEasyCatch = gemNum;
        }
    }

    /// <summary>
    /// Writes the hard-concert gem count and credits MyGem with its rise over the cached
    /// hard-concert count. If concert mode stashed a normal count, that count is restored into Gems
    /// and its rise over GemCashSave is credited as well. For example, hard 1 cached and 3 now adds
    /// 2, and normal 2 cached with 3 stashed adds 1 more.
    /// </summary>
    public void SaveGemHardConcertData()
    {
        int gemNum = 0;

        for (int i = 0; i < GemTaked.Length; i++)
        {
            if (GemTaked[i])
            {
                gemNum++;
            }
        }
        LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemHardConcert = gemNum;
        MainManager.Instance.MyGem += (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemHardConcert - GemConcertCashSave);
        if (ConcertCatch)
        {
            LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Gems = GemEasyCatch;
            MainManager.Instance.MyGem += (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Gems - GemCashSave);
        }
    }


    /// <summary>
    /// 1-based number of the first unlit star among the three; 10 when all three are lit.
    /// </summary>
    public int GoingToLineNumber
    {
        get
        {
            if (!StarsTaked[0])
            {
                return 1;
            }
            else
            {
                if (!StarsTaked[1])
                {
                    return 2;
                }
                else
                {
                    if (!StarsTaked[2])
                    {
                        return 3;
                    }
                    else
                    {
                        return 10;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 1-based number of the first unlit gem, or 0 when every gem is lit or the level has none.
    /// </summary>
    public int GoingGemLine
    {
        get
        {
            int returnvalue = 0;
            for (int i = 0; i < GemDarsad.Length; i++)
            {
                if (!GemTaked[i])
                {
                    returnvalue = i + 1;
                    break;
                }
            }
            return returnvalue;
        }
    }

    public int TakedGemCount
    {
        get
        {
            int returnvalue = 0;
            for (int i = 0; i < GemTaked.Length; i++)
            {
                if (GemTaked[i])
                {
                    returnvalue++;
                }
            }
            return returnvalue;
        }
    }

    public int TakedStarCount
    {
        get
        {
            int returnvalue = 0;
            for (int i = 0; i < StarsTaked.Length; i++)
            {
                if (StarsTaked[i])
                {
                    returnvalue++;
                }
            }
            return returnvalue;
        }
    }

    /// <summary>
    /// Switches the bar to the hard concert. ConcertCatch is set before the two Save calls, so they
    /// only stash the normal counts and the normal record stays untouched until the hard-concert
    /// save methods restore it. The icons are then redrawn from the level's hard-concert records.
    /// </summary>
    public void RefreshMode()
    {
        ConcertCatch = true;
        SaveGemData();
        SaveStarsData();
        for (int i = 1; i < StarsRenderer.Length + 1; i++)
        {
            if (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].StarsConcert >= i)
            {
                UnityEngine.Debug.Log(i + "Active");
                StarsRenderer[i - 1].sprite = StarActiveSprite;
                StarsTaked[i - 1] = true;

            }
            else
            {
                UnityEngine.Debug.Log(i + "DeActive");
                StarsRenderer[i - 1].sprite = StarDeactiveSprite;
                StarsTaked[i - 1] = false;
            }
        }
        for (int i = 1; i < GemRenderer.Length + 1; i++)
        {
            if (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].GemHardConcert >= i)
            {
                UnityEngine.Debug.Log(i + "Active");
                GemRenderer[i - 1].sprite = GemActiveSprite;
                GemTaked[i - 1] = true;

            }
            else
            {
                UnityEngine.Debug.Log(i + "DeActive");
                GemRenderer[i - 1].sprite = GemDeactiveSprite;
                GemTaked[i - 1] = false;
            }
        }
    }
}
