/*
 * Shows the current salon's week of level buttons, fills the star, crown and energy counters, and
 * on enable picks one of three entry modes: an unlock sequence for newly unlocked buttons, a
 * delayed eased scroll to the active button, or an immediate jump to it. Update drives both scroll
 * animations from the shared timer t over 1.5 seconds using GetEaseFlow, then restores the back
 * button, header and input raycaster. The mini shop click event is subscribed in OnEnable and
 * removed in OnDisable, so the handler only runs while the panel is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class LevelSelectorPanel : MonoBehaviour
{
    public Text StarsBoard;

    public Text CrownsBoard;

    public Text EnergyBoard;

    public GameObject[] Weeks;

    public WeekScript[] WeekScripts;


    public Text CoinText;

    public Text GemText;

    public bool UnlockPlan;

    private Vector2 StartPosContent;

    public List<LevelsButtonScript> UnlockedsButton;

    public GraphicRaycaster MyRaycaster;

    private float t;

    public int WeekNumber;


    public bool ShowPlan;

    public Scrollbar[] ScrollBar;


    void OnEnable()
    {
        MainManager.Instance.EventMatch = false;

        MiniShopScript.OnButtonClickEvent += MiniShopScript_OnButtonClickEvent;

        MiniShopScript.Instance.ChangeHeaderState(HeaderState.Hide);

        for (int i = 0; i < ScrollBar.Length; i++)
        {
            ScrollBar[i].interactable = false;
        }

        StarsBoard.text = MainManager.Instance.Stars().ToString() + " X";
        CrownsBoard.text = MainManager.Instance.Crown().ToString() + " X";
        EnergyBoard.text = EnergyManager.Instance.EnergyValue.ToString();


        // Only the week whose index equals the current salon number is shown; WeekNumber then
        // indexes WeekScripts, and keeps its previous value if no index matches.
        for (int i = 0; i < Weeks.Length; i++)
        {
            if (i == MainManager.Instance.CurrentSalon.SalonNumber)
            {
                Weeks[i].SetActive(true);
                WeekNumber = i;
            }
            else
                Weeks[i].SetActive(false);
        }

        if (MainManager.Instance.UnlockPlan)
        {
            // A button is added once for each matching entry in the unlocked list, so a repeated
            // level number adds the same button more than once.
            for (int i = 0; i < MenuScene.Instance.AllLevelsButton.Length; i++)
            {
                for (int j = 0; j < MainManager.Instance.UnlockedButtonsNumberLevel.Count; j++)
                    if (MenuScene.Instance.AllLevelsButton[i].LevelNumber == MainManager.Instance.UnlockedButtonsNumberLevel[j])
                        UnlockedsButton.Add(MenuScene.Instance.AllLevelsButton[i]);
            }

            UnlockPlan = true;
            // The unlock scroll starts from wherever the content currently sits.
            StartPosContent = MenuScene.Instance.SliderContentTransfrom.anchoredPosition;

            t = 0;

            // Input stays blocked until the scroll finishes and ActiveRaycaster's 0.5 second wait
            // ends.
            MyRaycaster.enabled = false;

            MiniShopScript.Instance.ChangeButton(ButtonState.Hide, ButtonStyle.Back);

            for (int i = 0; i < UnlockedsButton.Count; i++)
            {
                UnlockedsButton[i].ShowUnlockAnimation();
            }
        }
        else
        if (!WeekScripts[WeekNumber].ActiveButton.FirstButton)
        {
            // When the active button is not the first one, the content is lerped from the fixed
            // start (0, 1480), but only after ShowPlanTrue sets ShowPlan 0.5 seconds later.
            MyRaycaster.enabled = false;
            MiniShopScript.Instance.ChangeButton(ButtonState.Hide, ButtonStyle.Back);
            StartCoroutine(ShowPlanTrue(0.5f));
            StartPosContent = new Vector2(0, 1480);
            t = 0;
        }
        else
        {
            // First button active: no animation, so the content jumps straight to its position and
            // the controls are shown at once.
            ShowPlan = false;
            MenuScene.Instance.SliderContentTransfrom.anchoredPosition = WeekScripts[WeekNumber].ActiveButton.MyContentPos;
            MiniShopScript.Instance.ChangeButton(ButtonState.Show, ButtonStyle.Back);
            MiniShopScript.Instance.ChangeHeaderState(HeaderState.Show);
            t = 0;
            WeekScripts[WeekNumber].ShowActiveButtonHalo();
        }
    }
    IEnumerator ShowPlanTrue(float s)
    {
        yield return new WaitForSeconds(s);
        ShowPlan = true;
    }


    public void OnDisable()
    {
        MiniShopScript.OnButtonClickEvent -= MiniShopScript_OnButtonClickEvent;

        for (int i = 0; i < Weeks.Length; i++)
            Weeks[i].SetActive(false);
    }

    void MiniShopScript_OnButtonClickEvent(ButtonStyle style)
    {
        // Back with no open dialog leaves the panel; any other style, or Back while a dialog is
        // open, only hides the dialog.
        if (style == ButtonStyle.Back && MenuScene.Instance.CurrentDialogObj == null)
            OnBackClick();
        else
            MenuScene.Instance.HideDialog();
    }

    /// <summary>
    /// Cubic ease in-out mapping 0 to 0 and 1 to 1, e.g. 0.25 gives 0.0625, 0.5 gives 0.5 and 0.75
    /// gives 0.9375.
    /// </summary>
    public static float GetEaseFlow(float flow)
    {
        if (flow * 2 < 1)
            return flow * flow * flow * 4;
        return ((flow - 1) * (flow - 1) * (flow - 1) * 8 + 1) / 2 + 0.5f;
    }

    void Update()
    {
        // Escape is ignored during the unlock sequence but still leaves the panel during the
        // ShowPlan scroll.
        if (Input.GetKeyDown(KeyCode.Escape) && !UnlockPlan)
            OnBackClick();

        if (EnergyBoard.text != EnergyManager.Instance.EnergyValue.ToString())
            EnergyBoard.text = EnergyManager.Instance.EnergyValue.ToString();

        if (ShowPlan)
        {
            t += Time.deltaTime;
            // f is the fraction of the 1.5 second scroll; at t = 0.75 s, f = 0.5.
            float f = t / 1.5f;

            if (f < 1.0f)
            {

                f = GetEaseFlow(f);

                MenuScene.Instance.SliderContentTransfrom.anchoredPosition = Vector2.Lerp(StartPosContent, WeekScripts[WeekNumber].ActiveButton.MyContentPos, f);

            }
            else
            {
                // The final frame snaps exactly to the target, since the eased lerp stops before f
                // reaches 1.
                MenuScene.Instance.SliderContentTransfrom.anchoredPosition = WeekScripts[WeekNumber].ActiveButton.MyContentPos;
                ShowPlan = false;
                WeekScripts[WeekNumber].ShowActiveButtonHalo();
                MyRaycaster.enabled = true;
                MiniShopScript.Instance.ChangeButton(ButtonState.Show, ButtonStyle.Back);
                MiniShopScript.Instance.ChangeHeaderState(HeaderState.Show);
            }
        }

        if (UnlockPlan)
        {
            t += Time.deltaTime;
            float f = t / 1.5f;
            if (f < 1.0f)
            {

                f = GetEaseFlow(f);

                // Targets only the first unlocked button, so this branch needs at least one
                // matched button in the list.
                MenuScene.Instance.SliderContentTransfrom.anchoredPosition = Vector2.Lerp(StartPosContent, UnlockedsButton[0].MyContentPos, f);

            }
            else
            {
                MenuScene.Instance.SliderContentTransfrom.anchoredPosition = UnlockedsButton[0].MyContentPos;
                UnlockPlan = false;
                // Clearing the manager's flag and level list keeps the unlock sequence from
                // replaying on the next enable.
                MainManager.Instance.UnlockPlan = false;
                MainManager.Instance.UnlockedButtonsNumberLevel.Clear();
                for (int i = 0; i < UnlockedsButton.Count; i++)
                {
                    UnlockedsButton[i].PlayAnimUnlock();
                }
                UnlockedsButton.Clear();
                WeekScripts[WeekNumber].ShowActiveButtonHalo();
                // Unlike the ShowPlan path, input returns 0.5 seconds after the scroll ends rather
                // than at once.
                StartCoroutine(ActiveRaycaster(0.5f));
                MiniShopScript.Instance.ChangeButton(ButtonState.Show, ButtonStyle.Back); 
                MiniShopScript.Instance.ChangeHeaderState(HeaderState.Show);
            }
        }
    }

    IEnumerator ActiveRaycaster(float s)
    {
        yield return new WaitForSeconds(s);
        MyRaycaster.enabled = true;
    }

    public void OnEnergyClick()
    {
        MenuScene.Instance.ShowDialog(Dialogs.Eenergy);
    }

    /// <summary>
    /// Reached from the back button and from Escape, both leading to the salon selector.
    /// </summary>
    public void OnBackClick()
    {
        MenuScene.Instance.ChangePanel(Panels.SalonSelector);
    }

    public void OnShopClick()
    {
        MenuScene.Instance.ShowDialog(Dialogs.Shop);
    }

}
