/*
 * Runs a repeating event that is open for the first two hours of every four-hour block, counted
 * from DateTime.MinValue. Start fetches the time once to seed TimeToEvent, the seconds left until
 * the next block, and Update then drives a one-second coroutine that counts it down and shows it.
 * When the count reaches zero, a fresh time fetch feeds EventShowService. That method reseeds the
 * countdown and chooses between the event canvas and the deactive marker from the connection, the
 * window, the per-match PlayerPrefs flag and the current scene. Other classes reach the live copy
 * through Instance.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EventService : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by each copy, so the last one awakened is the one Instance returns; before any
    /// Awake it is null.
    /// </summary>
    private static EventService _refrence = null;

    public EventState CurrentEventState;
    public EventPower CurrentEventPower;

    public GameObject Parent;
    public GameObject EventPage;
    public GameObject EventCanvas;
    public GameObject EventDeactive;
    public GameObject BaseDeactive;
    public EventSystemState _currentEventSystemState;
    public DateTime MyDateTime;
    public bool EventServiceProcess = true;
    public int TimeToEvent;
    public int TimeToEventHour;
    public Text EventTimer;
    bool _timeEventBool;

    public static EventService Instance
    {
        get { return _refrence; }
    }

    void Awake()
    {
        _refrence = this;
    }

    public Text DeactivepageText;
    public GameObject DeactivePage;

    /// <summary>
    /// Show turns the canvas on but always closes the page, so ShowEventPage must be called
    /// afterwards to open it; Hide turns both off.
    /// </summary>
    public EventSystemState CurrentEventSystemState
    {
        get { return _currentEventSystemState; }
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

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0; with no stored key GetInt returns 0, so it reads false.
    /// </summary>
    public bool EventUsedThisMatch
    {
        get { return PlayerPrefs.GetInt("EventUsedThisMatch") == 1 ? true : false; }
        set
        {
            if (value)
                PlayerPrefs.SetInt("EventUsedThisMatch", 1);
            else
                PlayerPrefs.SetInt("EventUsedThisMatch", 0);
        }
    }


    void Start()
    {
        WorldTime.Instance.FetchUctTime(Timeaction);
    }

    private void Timeaction(DateTime time)
    {
        // Example: if the hours elapsed since DateTime.MinValue leave 1.5 after % 4, TimeToEvent =
        // (4 - 1.5) * 3600 = 9000 seconds until the next block starts.
        TimeToEvent = ((int)((4 - ((time - DateTime.MinValue).TotalHours % 4)) * 3600));
    }

    void Update()
    {
        // The flag keeps a single countdown coroutine running and is cleared at the end of each
        // tick, so ticks come roughly once a second plus a frame.
        if (!_timeEventBool)
        {
            _timeEventBool = true;
            StartCoroutine(WaitForCheckTimeEvect(1f));
        }
        if (DeactivePage.activeSelf)
        {
            DeactivepageText.text = MainManager.Instance.GetTimeString2(TimeToEvent);
        }
    }

    IEnumerator WaitForCheckTimeEvect(float s)
    {

        yield return new WaitForSeconds(s);
        // At zero the count stays at zero, and every tick asks for the time again until
        // Timeaction, called through EventShowService, sets a new value.
        if (TimeToEvent > 0)
            TimeToEvent--;
        else
        {
            WorldTime.Instance.FetchUctTime(EventTimeaction);
        }
        EventTimer.text = MainManager.Instance.GetTimeString(TimeToEvent);
        _timeEventBool = false;
    }
    private void EventTimeaction(DateTime time)
    {
        EventShowService(time);
    }

    public bool check(DateTime t)
    {
        if (AdManager.Instance.HasConnection())
        {
            // The window is the first half of each four-hour block: a remainder of 1.9 hours is
            // open, and 2.0 is closed.
            if (((t - DateTime.MinValue).TotalHours % 4) < 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// The state is set to NoConnection first, so Show treats the event as closed until SetTime
    /// arrives; with no connection it stays that way.
    /// </summary>
    public void ResyncWorldTime()
    {
        CurrentEventState = EventState.NoConnection;

        if (AdManager.Instance.HasConnection())
            WorldTime.Instance.FetchUctTime(SetTime, null);
    }

    private void SetTime(DateTime time)
    {
        Debug.Log(time);
        MyDateTime = time;
        CurrentEventState = EventState.Availbe;
    }

    public void SwitchPower(EventPower c)
    {
        switch (c)
        {
            case EventPower.Off:
                CurrentEventPower = EventPower.Off;
                Parent.SetActive(false);
                break;
            case EventPower.On:
                CurrentEventPower = EventPower.On;
                Parent.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Decides from the cached MyDateTime, so it relies on an earlier ResyncWorldTime. The closed
    /// paths hide the canvas and page.
    /// </summary>
    public void Show()
    {
        if (CurrentEventPower == EventPower.On)
        {
            if (CurrentEventState == EventState.Availbe)
            {
                if (((MyDateTime - DateTime.MinValue).TotalHours % 4) < 2)
                {
                    if (EventUsedThisMatch == false)
                    {
                        CurrentEventSystemState = EventSystemState.Show;
                        EventDeactive.SetActive(false);
                    }
                    else
                    {
                        // When the event is open but already used this match, the canvas is hidden
                        // and the deactive marker is shown instead.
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
            else
            {
                CurrentEventSystemState = EventSystemState.Hide;
                EventDeactive.SetActive(false);
            }
        }
        else
        {
            CurrentEventSystemState = EventSystemState.Hide;
            EventDeactive.SetActive(false);
        }
    }

    public void ForceHide(bool f)
    {
        BaseDeactive.SetActive(f);
    }
    public void OnStartDeactiveButton()
    {
        CurrentEventSystemState = EventSystemState.Hide;
    }

    public void EventShowService(DateTime t)
    {
        EventServiceProcess = true;
        // TimeToEvent is zero only after the countdown expires, so this reseeds it for the next
        // block.
        if (TimeToEvent == 0)
        {
            WorldTime.Instance.FetchUctTime(Timeaction);
        }
        if (AdManager.Instance.HasConnection())
        {
            if (((t - DateTime.MinValue).TotalHours % 4) < 2)
            {
                if (EventUsedThisMatch == false)
                {
                    // Outside the menu scene the event is hidden with no deactive marker.
                    if (SceneLoader.Instance.CurrentScene == Scenes.Menu)
                    {
                        CurrentEventSystemState = EventSystemState.Show;
                        EventDeactive.SetActive(false);
                    }
                    else
                    {
                        CurrentEventSystemState = EventSystemState.Hide;
                        EventDeactive.SetActive(false);
                        EventPage.SetActive(false);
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
                // Outside the window the marker is shown, whereas Show hides it in the same case.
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

    public void ShowEventPage()
    {
        EventPage.SetActive(true);
    }

    public void ShowDeactive()
    {
        DeactivePage.SetActive(true);
    }

    public void HideDeactivePage()
    {
        DeactivePage.SetActive(false);
    }
}
