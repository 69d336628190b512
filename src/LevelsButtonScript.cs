/*
 * Drives one level button on the menu map. On enable it reads the level record for its one-based
 * LevelNumber. It then shows earned stars, gems, extra concert stars and gems, the crown and the
 * lock to suit the level's field, type and requisite. A click saves the map's scroll position and
 * opens the difficulty dialog if the level is unlocked and the player holds enough stars or
 * crowns; otherwise it opens the matching sub-dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class LevelsButtonScript : MonoBehaviour
{
    /// <summary>
    /// One-based; every lookup uses levels[LevelNumber - 1].
    /// </summary>
    public int LevelNumber;
    public bool FirstButton;
    public Button MyButtun;
    public GameObject[] StarObj;
    public GameObject[] ExtraConcertStarObj;
    public GameObject[] ExtraConcertStarObjParent;
    public GameObject[] GemObj;
    public GameObject[] GemObjParent;
    public GameObject[] ExtraConcertGemObj;
    public GameObject[] ExtraConcertGemObjParent;

    public GameObject CrownObj;
    public GameObject LockImg;
    public Image ButtonImage;
    public Sprite[] ButtonSprite; //0 -> ConcertNormal 1-> Concerthard 2->Lock

    public Vector2 MyContentPos;

    public GameObject UnlockAnim;
    public Animator UnlockAnimator;
    public GameObject ActiveHalo;
    public Animator LockAnimator;
    public GameObject LockObj;
    void OnEnable()
    {
        // The unlock effect and halo start hidden each time; only the unlock methods show them.
        UnlockAnim.SetActive(false);
        ActiveHalo.SetActive(false);
        // Non-concert levels take the normal or hard sprite by type; concert levels keep their
        // sprite here and show every gem and extra slot.
        if (LevelManager.Instance.levels[LevelNumber - 1].Field != LevelField.Concert)
        {
            if (LevelManager.Instance.levels[LevelNumber - 1].Type == LevelType.Solo)
            {
                ButtonImage.sprite = ButtonSprite[0];
                // Solo levels show no gem slots at all.
                GemObjParent[0].SetActive(false);
                GemObjParent[1].SetActive(false);
                GemObjParent[2].SetActive(false);

                // Slot i is lit when the level has at least i stars: with Stars 2 and three slots,
                // the first two show and the third hides. The gem and extra concert loops below
                // follow the same rule.
                for (int i = 1; i <= StarObj.Length; i++)
                {
                    if (LevelManager.Instance.levels[LevelNumber - 1].Stars >= i)
                    {
                        StarObj[i - 1].SetActive(true);
                    }
                    else
                    {
                        StarObj[i - 1].SetActive(false);
                    }
                }

            }
            else
            {
                ButtonImage.sprite = ButtonSprite[1];
                // Group levels with a star or crown requisite show three gem slots and others only
                // the first; all GemObj children are still set, hidden with their parent.
                if (LevelManager.Instance.levels[LevelNumber - 1].Requisite == LevelRequisite.Crown || LevelManager.Instance.levels[LevelNumber - 1].Requisite == LevelRequisite.Star)
                {
                    GemObjParent[0].SetActive(true);
                    GemObjParent[1].SetActive(true);
                    GemObjParent[2].SetActive(true);
                }
                else
                {
                    GemObjParent[0].SetActive(true);
                    GemObjParent[1].SetActive(false);
                    GemObjParent[2].SetActive(false);
                }

                for (int i = 1; i <= StarObj.Length; i++)
                {
                    if (LevelManager.Instance.levels[LevelNumber - 1].Stars >= i)
                    {
                        StarObj[i - 1].SetActive(true);
                    }
                    else
                    {
                        StarObj[i - 1].SetActive(false);
                    }
                }

                for (int i = 1; i <= GemObj.Length; i++)
                {
                    if (LevelManager.Instance.levels[LevelNumber - 1].Gems >= i)
                    {
                        GemObj[i - 1].SetActive(true);
                    }
                    else
                    {
                        GemObj[i - 1].SetActive(false);
                    }
                }
            }

        }
        else
        {
            // Concert levels light every parent slot, then the loops below choose the children
            // from Stars, Gems, StarsConcert and GemHardConcert.
            GemObjParent[0].SetActive(true);
            GemObjParent[1].SetActive(true);
            GemObjParent[2].SetActive(true);
            ExtraConcertStarObjParent[0].SetActive(true);
            ExtraConcertStarObjParent[1].SetActive(true);
            ExtraConcertStarObjParent[2].SetActive(true);
            ExtraConcertGemObjParent[0].SetActive(true);
            ExtraConcertGemObjParent[1].SetActive(true);
            ExtraConcertGemObjParent[2].SetActive(true);



            for (int i = 1; i <= StarObj.Length; i++)
            {
                if (LevelManager.Instance.levels[LevelNumber - 1].Stars >= i)
                {
                    StarObj[i - 1].SetActive(true);
                }
                else
                {
                    StarObj[i - 1].SetActive(false);
                }
            }

            for (int i = 1; i <= GemObj.Length; i++)
            {
                if (LevelManager.Instance.levels[LevelNumber - 1].Gems >= i)
                {
                    GemObj[i - 1].SetActive(true);
                }
                else
                {
                    GemObj[i - 1].SetActive(false);
                }
            }

            for (int i = 1; i <= ExtraConcertStarObj.Length; i++)
            {
                if (LevelManager.Instance.levels[LevelNumber - 1].StarsConcert >= i)
                {
                    ExtraConcertStarObj[i - 1].SetActive(true);
                }
                else
                {
                    ExtraConcertStarObj[i - 1].SetActive(false);
                }
            }

            for (int i = 1; i <= ExtraConcertGemObj.Length; i++)
            {
                if (LevelManager.Instance.levels[LevelNumber - 1].GemHardConcert >= i)
                {
                    ExtraConcertGemObj[i - 1].SetActive(true);
                }
                else
                {
                    ExtraConcertGemObj[i - 1].SetActive(false);
                }
            }
        }


        if (LevelManager.Instance.levels[LevelNumber - 1].Crown)
        {
            CrownObj.SetActive(true);
        }
        else
        {
            CrownObj.SetActive(false);
        }

        // The lock check runs last so the lock sprite replaces any sprite set above.
        if (!LevelManager.Instance.levels[LevelNumber - 1].UnLock)
        {
            ButtonImage.sprite = ButtonSprite[2];
            LockObj.SetActive(true);
        }
        else
        {
            LockObj.SetActive(false);
        }
    }

    public void OnLevelClick()
    {
        // The scroll position is saved before any check, so it is kept whichever dialog opens. For
        // a requisite outside these branches, saving it is all the click does.
        SaveContentMainManager();
        // None and Coin levels only need to be unlocked to open the difficulty dialog; no coin
        // amount is checked here.
        if (LevelManager.Instance.levels[LevelNumber - 1].Requisite == LevelRequisite.None || LevelManager.Instance.levels[LevelNumber - 1].Requisite == LevelRequisite.Coin)
        {
            if (!LevelManager.Instance.levels[LevelNumber - 1].UnLock)
            {
                UiManager.Instance.ShowSubDialog(SubDialogs.LevelLocked);
            }
            else
            {
                MainManager.Instance.LevelNumber = LevelNumber;
                MenuScene.Instance.ShowDialog(Dialogs.DifficultySelect);
            }
        }
        else if (LevelManager.Instance.levels[LevelNumber - 1].Requisite == LevelRequisite.Star)
        {
            // Star levels check the lock first, then need a star total of at least RequisiteMin:
            // with RequisiteMin 12 and 10 stars, the not-enough-star dialog opens.
            if (LevelManager.Instance.levels[LevelNumber - 1].UnLock)
            {
                if (LevelManager.Instance.levels[LevelNumber - 1].RequisiteMin <= (MainManager.Instance.Stars()))
                {
                    MainManager.Instance.LevelNumber = LevelNumber;
                    MenuScene.Instance.ShowDialog(Dialogs.DifficultySelect);
                }
                else
                {
                    UiManager.Instance.ShowSubDialog(SubDialogs.NoEnoughStar);
                }
            }
            else
            {
                UiManager.Instance.ShowSubDialog(SubDialogs.LevelLocked);
            }
        }
        else if (LevelManager.Instance.levels[LevelNumber - 1].Requisite == LevelRequisite.Crown)
        {
            // Crown levels follow the same pattern using the crown total.
            if (LevelManager.Instance.levels[LevelNumber - 1].UnLock)
            {
                if (LevelManager.Instance.levels[LevelNumber - 1].RequisiteMin <= (MainManager.Instance.Crown()))
                {
                    MainManager.Instance.LevelNumber = LevelNumber;
                    MenuScene.Instance.ShowDialog(Dialogs.DifficultySelect);
                }
                else
                {
                    UiManager.Instance.ShowSubDialog(SubDialogs.NoEnoughCrown);
                }
            }
            else
            {
                UiManager.Instance.ShowSubDialog(SubDialogs.LevelLocked);
            }
        }
    }

    public void SaveContentMainManager()
    {
        MainManager.Instance.LastPositionContentSlider = MenuScene.Instance.SliderContentTransfrom.anchoredPosition;
    }

    public void ShowUnlockAnimation()
    {
        // LockObj is shown with the effect so the lock's open trigger in PlayAnimUnlock has an
        // active object to play on.
        UnlockAnim.SetActive(true);
        LockObj.SetActive(true);
    }

    public void PlayAnimUnlock()
    {
        UnlockAnimator.SetTrigger("Show");
        LockAnimator.SetTrigger("Open");
    }

    public void ShowActiveHolo()
    {
        ActiveHalo.SetActive(true);
    }

    void Update()
    {
           // In debug builds only, F shows the unlock effect and E plays it.
           if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.F))
        {
            ShowUnlockAnimation();
        }
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.E))
        {
            PlayAnimUnlock();
        }
    }
}
