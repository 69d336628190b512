/*
 * Runs the salon selection panel. Each salon's unlock state is stored in player prefs, and
 * RefreshPage colours and enables the buttons from that state. A click either opens an unlocked
 * salon's level selector or spends gems to unlock the salon. On enable the panel forces the first
 * salon open, turns the event service on, subscribes to the mini shop's back button and scrolls to
 * the furthest reachable salon. OnDisable undoes the subscription and switches the event service
 * off, so the back handler is attached only while the panel is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SalonSelectorPanelScript : MonoBehaviour
{
    public Color ActiveColor;

    public Color DeactiveColor;

    public RectTransform LightBackRectTransform;

    public Salon[] MySalons;

    public RectTransform SalonsContentRectTransform;

    public Vector2 ActivePosition;

    public void OnEnable()
    {
        // The fetched time is handed to Timeaction, which passes it on to the event service.
        WorldTime.Instance.FetchUctTime(Timeaction);
        EventService.Instance.SwitchPower(EventPower.On);
        // Salon 0 is unlocked before RefreshPage runs, which matters because RefreshPage leaves a
        // locked salon at index 0 unstyled.
        MySalons[0].Unlock = true;
        MiniShopScript.OnButtonClickEvent += MiniShopScript_OnButtonClickEvent;
        RefreshPage();

        // Picks the last unlocked salon before the first locked one. For example, unlock states
        // [true, true, false] stop at index 1, and if every salon is unlocked the final iteration
        // picks the last one. The chosen salon supplies both the scroll target and the highlight
        // position.
        for (int i = 0; i < MySalons.Length; i++)
        {
            if (i != MySalons.Length - 1)
            {
                if (MySalons[i].Unlock && !MySalons[i + 1].Unlock)
                {
                    ActivePosition = MySalons[i].MyPos;
                    LightBackRectTransform.anchoredPosition = MySalons[i].MyLightPos;
                    break;
                }
            }
            else
            {
                ActivePosition = MySalons[i].MyPos;
                LightBackRectTransform.anchoredPosition = MySalons[i].MyLightPos;
            }
        }
        SalonsContentRectTransform.anchoredPosition = ActivePosition;
    }

    private void Timeaction(DateTime time)
    {
        EventService.Instance.EventShowService(time);
    }

    public void OnDisable()
    {
        MiniShopScript.OnButtonClickEvent -= MiniShopScript_OnButtonClickEvent;
        EventService.Instance.SwitchPower(EventPower.Off);
    }

    void Update()
    {
        // Pressing F snaps the scroll content back to the position chosen in OnEnable.
        if (Input.GetKeyDown(KeyCode.F))
        {
            SalonsContentRectTransform.anchoredPosition = ActivePosition;
        }
    }

    void MiniShopScript_OnButtonClickEvent(ButtonStyle style)
    {
        if (style == ButtonStyle.Back)            OnBackClick();
    }

    /// <summary>
    /// number indexes MySalons directly and is also stored as the current salon number, so it must
    /// be a valid index into the array.
    /// </summary>
    public void OnSalonClick(int number)
    {
        if (MySalons[number].Unlock)
        {
            MainManager.Instance.CurrentSalon.SalonNumber = number;
            // Salon 4 gets no Goldon sprite, while the others load it from Resources at
            // Sprites/Salons/<number>/Goldon.
            if (number != 4)
            {
                MainManager.Instance.CurrentSalon.Goldon =
                    Resources.Load("Sprites/Salons/" + number.ToString() + "/Goldon", typeof(Sprite)) as Sprite;
            }
            else
            {
                MainManager.Instance.CurrentSalon.Goldon = null;
            }
            MainManager.Instance.CurrentSalon.Parde =
                Resources.Load("Sprites/Salons/" + number.ToString() + "/Parde", typeof(Sprite)) as Sprite;
            // Resets the level selector's slider content to y 1470 before switching panels.
            MenuScene.Instance.SliderContentTransfrom.anchoredPosition = new Vector2(0, 1470);
            MenuScene.Instance.ChangePanel(Panels.LevelSeelector);
        }
        else
        {
            // Unlocking needs at least the gem cost: 30 gems against a cost of 30 succeeds and
            // leaves 0. The highlight moves to the new salon, but ActivePosition is left as it
            // was.
            if (MainManager.Instance.MyGem - MySalons[number].NeededGemToUnlock >= 0)
            {
                MainManager.Instance.MyGem -= MySalons[number].NeededGemToUnlock;
                LightBackRectTransform.anchoredPosition = MySalons[number].MyLightPos;
                MySalons[number].Unlock = true;
                RefreshPage();
            }
            else
            {
                NotEnoughThing.Instance.ShowNotEnough(EnoughThing.Gem);
            }
        }
    }

    public void OnBackClick()
    {
        MenuScene.Instance.ChangePanel(Panels.Start);
    }

    /// <summary>
    /// An unlocked salon gets the active colour and a clickable button, with its gem price and lock
    /// hidden. A locked salon right after an unlocked one shows its gem price and lock and stays
    /// clickable so it can be bought. A locked salon further on shows only the lock and has its
    /// button disabled.
    /// </summary>
    public void RefreshPage()
    {
        for (int i = 0; i < MySalons.Length; i++)
        {
            if (MySalons[i].Unlock)
            {
                MySalons[i].ButtonBack.color = ActiveColor;
                MySalons[i].ButtonFront.color = ActiveColor;
                MySalons[i].GemDetails.SetActive(false);
                MySalons[i].MyLockIcon.SetActive(false);
                MySalons[i].MyButton.enabled = true;
            }
            else
            {
                if (i > 0)
                {
                    if (MySalons[i - 1].Unlock)
                    {
                        MySalons[i].ButtonBack.color = DeactiveColor;
                        MySalons[i].ButtonFront.color = DeactiveColor;
                        MySalons[i].GemDetails.SetActive(true);
                        MySalons[i].MyLockIcon.SetActive(true);
                        MySalons[i].MyButton.enabled = true;
                    }
                    else
                    {
                        MySalons[i].ButtonBack.color = DeactiveColor;
                        MySalons[i].ButtonFront.color = DeactiveColor;
                        MySalons[i].GemDetails.SetActive(false);
                        MySalons[i].MyLockIcon.SetActive(true);
                        MySalons[i].MyButton.enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-salon inspector data. SalonNumber keys the saved unlock flag, so two entries with the
    /// same number share one flag.
    /// </summary>
    [Serializable]
    public class Salon
    {
        public int SalonNumber;

        public int NeededGemToUnlock;

        public Button MyButton;

        public Image ButtonBack;

        public Image ButtonFront;

        public GameObject GemDetails;

        public GameObject MyLockIcon;

        public Animator MyLockAnimator;

        public Vector2 MyPos;

        public RectTransform MyRectTransform;

        /// <summary>
        /// Reads the prefs key "Salon" plus SalonNumber and is true only when it holds 1. The
        /// setter writes 1 whatever value is assigned, so it can mark a salon unlocked but never
        /// locked.
        /// </summary>
        public bool Unlock
        {
            get { return (PlayerPrefs.GetInt("Salon" + SalonNumber.ToString()) == 1); }
            set { PlayerPrefs.SetInt("Salon" + SalonNumber.ToString(), 1); }
        }

        /// <summary>
        /// The highlight position is taken from the salon's own RectTransform.
        /// </summary>
        public Vector2 MyLightPos
        {
            get
            {
                return MyRectTransform.anchoredPosition;
            }
        }
    }
}
