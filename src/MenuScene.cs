/*
 * Drives the main menu: switching panels, opening and closing dialogs, toggling the subscription
 * buttons and deciding when a timed event is offered. Event times are whole seconds since
 * DateTime.MinValue kept in PlayerPrefs, so they survive restarts. Check2 and WaitForCheck advance
 * a stored delivery time in fixed steps and switch the ShowingEvent flag, while EventShowService
 * uses a fetched UTC time to offer the event only in part of each four-hour block. Start reads
 * MainManager.Instance and AdManager.Instance, so both must already be set.
 */
using System;
using System.Collections;
using VelmeRel;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class MenuScene : MonoBehaviour
{
	private static MenuScene _refrence = null;
	public MenuChanger MyMenuChangerAnimationScript;


	public GameObject EventDeactive;
	
	public int ShowEvenetTime;
	public int StayEventTime;

	/// <summary>
	/// Divisor that splits a long into two PlayerPrefs ints; it must be nonzero and large enough
	/// that the quotient fits in an int.
	/// </summary>
	public int DivideLongValue;

	long _nowTime;



	public static MenuScene Instance
	{
		get { return _refrence; }
	}

	public bool EventUsedThisMatch
	{
		get
		{
			if (PlayerPrefs.GetInt("EventUsedThisMatch") == 1)
				return true;
			return false;
		}
		set
		{
			if (value)
			{
				PlayerPrefs.SetInt("EventUsedThisMatch", 1);
			}
			else
			{
				PlayerPrefs.SetInt("EventUsedThisMatch", 0);
			}
		}
	}
	public int[] LevelsevenetRandom;

	public LevelsButtonScript[] AllLevelsButton;
	private bool _canCheck;

	private EventSystemState _currentEventSystemState;

	public EventSystemState CurrentEventSystemState
	{
		get { return _currentEventSystemState; }
		// Only Show and Hide are handled; any other value leaves the state and the objects
		// unchanged. Both cases close EventPage.
		set
		{
			switch (value)
			{
				case EventSystemState.Show:
					_currentEventSystemState = EventSystemState.Show;
					EventCanvas.SetActive(true);
					EventPage.SetActive(false);
					break;
				case EventSystemState.Hide:
					_currentEventSystemState = EventSystemState.Hide;
					EventCanvas.SetActive(false);
					EventPage.SetActive(false);
					break;
			}
		}
	}

	public int ShowingEvent
	{
		get { return PlayerPrefs.GetInt("ShowingEvent", 0); }
		set
		{
			if (value == 0)
			{
				EventCanvas.SetActive(false);
			}
			else
			{
				if (AdManager.Instance.HasConnection())
				{
					EventCanvas.SetActive(true);
				}
			}
			PlayerPrefs.SetInt("ShowingEvent", value);
		}
	}

	public long TimeFirst
	{
		get
		{
			long Now = ConvertToSecond(DateTime.Now.Ticks);
			// Seconds counted from DateTime.MinValue exceed the int range, so the value is rebuilt
			// from two ints: with DivideLongValue 1,000,000, parts 63,800 and 123 give
			// 63,800,000,123. A missing key falls back to the matching part of the current time.
			return (long)PlayerPrefs.GetInt("EventTimeFirstPart1", (int)(Now / DivideLongValue)) * DivideLongValue + PlayerPrefs.GetInt("EventTimeFirstPart2", (int)(Now % DivideLongValue));
		}
		set
		{
			PlayerPrefs.SetInt("EventTimeFirstPart1", (int)(value / DivideLongValue));
			PlayerPrefs.SetInt("EventTimeFirstPart2", (int)(value % DivideLongValue));
		}
	}

	public long LastEnergyDeliverTime
	{
		get
		{
			long Now = ConvertToSecond(DateTime.Now.Ticks);
			return (long)PlayerPrefs.GetInt("EventLastEnergyDeliverTimePart1", (int)(Now / DivideLongValue)) * DivideLongValue + PlayerPrefs.GetInt("EventLastEnergyDeliverTimePart2", (int)(Now % DivideLongValue));
		}
		set
		{

			PlayerPrefs.SetInt("EventLastEnergyDeliverTimePart1", (int)(value / DivideLongValue));
			PlayerPrefs.SetInt("EventLastEnergyDeliverTimePart2", (int)(value % DivideLongValue));
		}
	}


	public Panels CurrentPanel;
	public Dialogs CurrentDialog;
	public GameObject CurrentDialogObj;

	public GameObject StartPanel;
	public GameObject SalonSelector;
	public GameObject LevelSelectorPanel;
	public GameObject ShopDialog;
	public GameObject DificultyDialog;
	public GameObject EnergyDialog;
	public GameObject EventPage;
	public GameObject EventCanvas;
	public GameObject SettingsDialog;
	public GameObject CreditsDialog;
	public RectTransform SliderContentTransfrom;

	public Animator DifficultyDialogAniamtor;

	public int TimeToEvent;

	public Text EventTimer;
	private bool _timeEventBool;

	public GameObject AlrarenSubscription;
	public GameObject AlrarenCancel;
	public GameObject PlzWaitObj;

	// Use this for initialization
	void Awake()
	{
		_refrence = this;
	}

	void Start()
	{
		Alraren.GiveRewardConsideringTime();
		// GoMenuPage 1, 2 and 3 pick the start, level-selector and salon panels; any other value
		// leaves the panels as they are.
		if (MainManager.Instance.GoMenuPage == 1)
		{
			ChangePanel(Panels.Start);
		}

		else if (MainManager.Instance.GoMenuPage == 3)
		{
			ChangePanel(Panels.SalonSelector);
		}
		else if (MainManager.Instance.GoMenuPage == 2)
		{
			ChangePanel(Panels.LevelSeelector);
			SliderContentTransfrom.anchoredPosition = MainManager.Instance.LastPositionContentSlider;

		}


		// GetInt returns 0 for a missing key, so these seed the stored times with the current time
		// on first run.
		if (PlayerPrefs.GetInt("EventTimeFirstPart1") == 0)
		{
			TimeFirst = ConvertToSecond(DateTime.Now.Ticks);
		}
		if (PlayerPrefs.GetInt("EventLastEnergyDeliverTimePart1") == 0)
		{
			LastEnergyDeliverTime = ConvertToSecond(DateTime.Now.Ticks);
		}

		_canCheck = true;
		if (ShowingEvent == 1 && AdManager.Instance.HasConnection())
		{
			EventCanvas.SetActive(true);
		}
		else
		{
			EventCanvas.SetActive(false);
		}
	}

	void Timeaction(DateTime time)
	{
		// Seconds left until the next four-hour boundary counted from DateTime.MinValue; if
		// TotalHours % 4 is 1.5, this gives (4 - 1.5) * 3600 = 9000.
		TimeToEvent = (int)((4 - ((time - DateTime.MinValue).TotalHours) % 4) * 3600);
	}

	public void ChangePanel(Panels s)
	{
		StartCoroutine(WaitForChangePanel(0f, s));
	}

	IEnumerator WaitForChangePanel(float s, Panels panel)
	{
		yield return new WaitForSeconds(s);

		// All three panels are hidden first so only the chosen one stays active; the
		// level-selector case leaves the MiniShopScript header and button untouched.
		StartPanel.SetActive(false);
		LevelSelectorPanel.SetActive(false);
		SalonSelector.SetActive(false);

		switch (panel)
		{
			case Panels.Start:
				CurrentPanel = Panels.Start;
				StartPanel.SetActive(true);
				MiniShopScript.Instance.ChangeHeaderState(HeaderState.Show);
				MiniShopScript.Instance.ChangeButton(ButtonState.Show, ButtonStyle.Back);
				break;
			case Panels.SalonSelector:
				CurrentPanel = Panels.SalonSelector;
				SalonSelector.SetActive(true);
				MiniShopScript.Instance.ChangeHeaderState(HeaderState.Show);
				MiniShopScript.Instance.ChangeButton(ButtonState.Show, ButtonStyle.Back);
				break;
			case Panels.LevelSeelector:
				CurrentPanel = Panels.LevelSeelector;
				LevelSelectorPanel.SetActive(true);
				break;
		}
	}

	public void ShowDialog(Dialogs dialog)
	{
		DificultyDialog.SetActive(false);
		ShopDialog.SetActive(false);
		switch (dialog)
		{
			case Dialogs.Shop:
				CurrentDialog = Dialogs.Shop;
				CurrentDialogObj = ShopDialog;
				break;
			case Dialogs.DifficultySelect:
				CurrentDialog = Dialogs.DifficultySelect;
				CurrentDialogObj = DificultyDialog;
				break;
			case Dialogs.Eenergy:
				CurrentDialog = Dialogs.Eenergy;
				CurrentDialogObj = EnergyDialog;
				break;
			case Dialogs.Settings:
				CurrentDialog = Dialogs.Settings;
				CurrentDialogObj = SettingsDialog;
				break;
			case Dialogs.Credits:
				CurrentDialog = Dialogs.Credits;
				CurrentDialogObj = CreditsDialog;
				break;
			default:
				break;
		}
		CurrentDialogObj.SetActive(true);
	}

	public void HideDialog()
	{
		// The difficulty dialog is closed through its animator's Close trigger instead of being
		// deactivated here.
		if (CurrentDialog != Dialogs.DifficultySelect)
		{
			CurrentDialogObj.SetActive(false);
			CurrentDialogObj = null;
		}
		else
		{
			DifficultyDialogAniamtor.SetTrigger("Close");
			CurrentDialogObj = null;
		}
	}

	public int ConvertToHour(int s)
	{
		return s / 60;
	}
	public int ConvertToSecond(int s)
	{
		// Equals s % 60 for non-negative s, with ConvertToHour giving s / 60; for 125 they give 5
		// and 2.
		return s - ConvertToHour(s) * 60;
	}
	/// <summary>
	/// Ticks are 100-nanosecond units, so this yields whole seconds; every DateTime.Now.Ticks call
	/// in this class resolves to this long overload.
	/// </summary>
	private long ConvertToSecond(long n)
	{
		return n / TimeSpan.TicksPerSecond;
	}
	private int ConvertSecondToMinute(int n)
	{
		return n / 60;
	}

	// Update is called once per frame
	void Update()
	{
		if (!_timeEventBool)
		{
			_timeEventBool = true;
		}

		// Checked every frame so exactly one of the subscribe and cancel buttons is visible,
		// following Alraren.IsRegistered.
		if (Alraren.IsRegistered)
		{
			AlrarenSubscription.SetActive(false);
			AlrarenCancel.SetActive(true);
		}
		else
		{
			AlrarenSubscription.SetActive(true);
			AlrarenCancel.SetActive(false);
		}
	}

	public void OnAlrarenSubScriptionClick()
	{
		Alraren.Instance.SubscribeRequest();
	}

	public void OnAlrarenCancell()
	{
		PlzWaitObj.SetActive(true);
		Alraren.CancelSubscribtion(
			() =>
			{
				PlzWaitObj.SetActive(false);
			}, (string error) =>
			{
				PlzWaitObj.SetActive(false);
				Debug.LogError("Alraren-" + error);
			});
	}

	IEnumerator WaitForCheckTimeEvect(float s)
	{
		yield return new WaitForSeconds(s);

		if (TimeToEvent > 0)
		{
			TimeToEvent--;
		}
		else
		{
			WorldTime.Instance.FetchUctTime(EventTimeaction, null);
		}
		EventTimer.text = MainManager.Instance.GetTimeString(TimeToEvent);
		_timeEventBool = false;
	}

	void EventTimeaction(DateTime time)
	{
		EventShowService(time);
	}

	IEnumerator WaitForCheck(float s)
	{
		yield return new WaitForSeconds(s);
		_canCheck = true;
		// Check2 runs first because it moves LastEnergyDeliverTime forward; CheckStayTimr then
		// measures from the moved time, so the event is switched off only when the leftover time
		// reaches StayEventTime and the event page is closed.
		var n = Check2();
		if (n > 0 && ShowingEvent == 0)
		{
			ShowingEvent = 1;
		}
		   
		if (ShowingEvent == 1 && CheckStayTimr() > 0 && !EventPage.activeSelf)
		{
			ShowingEvent = 0;
		}
	}

	public int Check2()
	{
		// Counts whole ShowEvenetTime periods since the last delivery and moves that time forward
		// by exactly those periods, keeping the remainder; with ShowEvenetTime 3600 and 8000
		// seconds elapsed, n is 2 and the stored time advances 7200, leaving 800.
		var n = (int)((ConvertToSecond(DateTime.Now.Ticks) - LastEnergyDeliverTime) / ShowEvenetTime);
		LastEnergyDeliverTime += n * ShowEvenetTime;
		return n;
	}


	public int CheckStayTimr()
	{
		// Greater than zero once StayEventTime seconds have passed since LastEnergyDeliverTime;
		// StayEventTime must be nonzero.
		return (int)((ConvertToSecond(DateTime.Now.Ticks) - LastEnergyDeliverTime) / StayEventTime);
	}

	public int StayTime()
	{
		return StayEventTime - (int)(ConvertToSecond(DateTime.Now.Ticks) - LastEnergyDeliverTime);
	}

	public void ShowEventPage()
	{
		EventPage.SetActive(true);
	}

	public void EventShowService(DateTime t)
	{
		// A countdown of zero triggers another UTC fetch so Timeaction can reset it to the time
		// left in the current four-hour block.
		if (TimeToEvent == 0)
		{
			WorldTime.Instance.FetchUctTime(Timeaction, null);
		}

		if (AdManager.Instance.HasConnection())
		{
			// The event is offered only in the first two hours of each four-hour block and only if
			// EventUsedThisMatch is false; otherwise EventDeactive is shown.
			if ((t - DateTime.MinValue).TotalHours % 4 < 2)
			{
				if (!EventUsedThisMatch)
				{
					CurrentEventSystemState = EventSystemState.Show;
					EventDeactive.SetActive(false);

				}
				else
				{
					CurrentEventSystemState = EventSystemState.Hide;
					EventDeactive.SetActive(true);
				}
			}
			else
			{
				CurrentEventSystemState = EventSystemState.Hide;
				EventDeactive.SetActive(true);
			}
		}
		else
		{
			CurrentEventSystemState = EventSystemState.Hide;
			EventDeactive.SetActive(false);
		}
	}
}
