/*
 * Main start panel. On enable it subscribes to the mini shop's back button and, after a 0.2 second
 * wait, fetches the time for the event service and turns the service on; on disable it
 * unsubscribes and turns the service off. The start button sends a first-time player to the
 * tutorial level and anyone else to salon selection. Other buttons open the store scene, the
 * settings dialog, the phone, a free-coin ad and the exit sub-dialog, and each frame a text field
 * shows the ad manager's availability flags.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartPanelScript : MonoBehaviour
{
    public Animator CoinAnimator;

    public Text lOGS;

    public Phone MyPhone;

    /// <summary>
    /// Stored under prefs key FirstPlayGame with a default of 0, meaning false; the setter writes 1
    /// whatever value is assigned.
    /// </summary>
    public bool FirstPlay
    {
        get { return (PlayerPrefs.GetInt("FirstPlayGame",0)==1);}
        set { PlayerPrefs.SetInt("FirstPlayGame", 1); }

    }

    private void OnEnable()
    {
        MiniShopScript.OnButtonClickEvent += MiniShopScript_OnButtonClickEvent;
        MainManager.Instance.EventMatch = false;
        StartCoroutine(WaitForEventCheck(.2f));
    }

    IEnumerator WaitForEventCheck(float s) {
        yield return new WaitForSeconds(s);
        WorldTime.Instance.FetchUctTime(Timeaction);
        EventService.Instance.OnStartDeactiveButton();
        EventService.Instance.SwitchPower(EventPower.On);
        CoinAnimator.SetBool("2", true);
    }

    void MiniShopScript_OnButtonClickEvent(ButtonStyle style)
    {
        if (style == ButtonStyle.Back)
            OnExitClick();
    }

    private void Timeaction(DateTime time)
    {
        EventService.Instance.EventShowService(time);
    }

    public void OnStartClick()
    {
        // The flag is set before leaving for the tutorial, so the next start goes to salon
        // selection.
        if (FirstPlay)
        {
            MenuScene.Instance.ChangePanel(Panels.SalonSelector);
        }
        else
        {
            FirstPlay = true;
            OnToturialClick();
        }
        
    }

    void Update()
	{
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
	        UiManager.Instance.ShowSubDialog(SubDialogs.Exit);
	    }
        // Rebuilt every frame from the ad manager's flags and connection state.
        lOGS.text = "TapsellNonSkip : " + AdManager.Instance.TapsellIsAvailableNonSkippable + '\n'
            + "TapsellSkip : " + AdManager.Instance.TapsellIsAvailableSkippable + '\n'
            + "AdPlay :" + AdManager.Instance.AdPlayAvableble + '\n'
            + "Connection : " + AdManager.Instance.HasConnection();
	}

    public void OnStoreClick()
    {
        SceneLoader.Instance.LoadScene(Scenes.Store);
    }

    public void OnExitClick()
    {
        UiManager.Instance.ShowSubDialog(SubDialogs.Exit);
    }

    /// <summary>
    /// Builds an Android intent with action EDIT for the store URI and starts it from Unity's
    /// current activity. It relies on Android Java classes, so it only works on Android.
    /// </summary>
    public void OnRateClick()
    {
        var intentClass = new AndroidJavaClass("android.content.Intent");
        var uriClass = new AndroidJavaClass("android.net.Uri");
        var uriInstance = uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.sytavel.santoori");
        var intentInstance = new AndroidJavaObject("android.content.Intent", new object[] { "android.intent.action.EDIT", uriInstance });
        var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("startActivity", intentInstance);
    }

    public void OnSettingsClick()
    {
        MenuScene.Instance.ShowDialog(Dialogs.Settings);
    }

    public void OnMobileClick()
    {
        MyPhone.Activate();
    }

    public void OnFreeCoinClick()
    {
        AdManager.Instance.OnFreeCoin();
    }

    public void OnToturialClick()
    {
        // Tutorial runs use the fixed level 46, difficulty 1 and salon 0's sprites, and
        // GroupPerformance follows that level's type.
        MainManager.Instance.ToturialMatch = true;
        MainManager.Instance.EventMatch = false;
        MainManager.Instance.LevelNumber = 46;
        MainManager.Instance.GroupPerformance = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Type == LevelType.Group;
        MainManager.Instance.DifficultyLevel = 1;

        {
            MainManager.Instance.CurrentSalon.Goldon =
                Resources.Load("Sprites/Salons/0/Goldon", typeof(Sprite)) as Sprite;
        }
        MainManager.Instance.CurrentSalon.Parde = 
            Resources.Load("Sprites/Salons/0/Parde", typeof(Sprite)) as Sprite;


        SceneLoader.Instance.LoadScene(Scenes.GamePlay);
     }

    private void OnDisable()
    {
        MiniShopScript.OnButtonClickEvent -= MiniShopScript_OnButtonClickEvent;
        // Clears the event processing flag as well as switching the service off.
        EventService.Instance.EventServiceProcess = false;
        EventService.Instance.SwitchPower(EventPower.Off);
    }
}
