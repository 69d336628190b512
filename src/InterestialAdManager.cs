/*
 * Chooses which ad network shows an interstitial and reports the outcome. adSystems is scanned in
 * array order, and the first enabled network with a ready ad is used. A saved integer mask
 * switches networks off by index. ShowAd keeps the caller's callback and marks an ad as running;
 * _AdDone clears that mark, then notifies the callback and any OnAdCompleted subscribers.
 */
using UnityEngine;
using System;

public class InterestialAdManager : MonoBehaviour
{
    static InterestialAdManager _instance;
    public static InterestialAdManager Instance { get { return _instance; } }

    public bool isTestMode;

    public string zone = "YOUR_TAPSELL_ZONE_ID";

    /// <summary>
    /// Array order is priority order, and a network's index here is also the index the disable mask
    /// uses for it.
    /// </summary>
    public InterestialAdSystemBase[] adSystems;

    bool inited;

    public bool IsAdAvailable
    {
        get
        {
            for (int i = 0; i < adSystems.Length; i++)
                if (adSystems[i].IsEnabled && adSystems[i].IsAdAvailable)
                    return true;
            return false;
        }
    }

    BitwiseFlag flags = new BitwiseFlag();

    private void Awake()
    {
        if (_instance == null)
            _instance = this;
    }

    public event Action<AdShowResult, string> OnAdCompleted;

    Action<AdShowResult, string> doneMethod;

    private void Start()
    {
        // Reapplies the mask saved by SetDisabledSystems, so disabled networks stay off in later
        // sessions.
        _SetDisabledSystems(PlayerPrefs.GetInt("adsdisbled"));
    }

    public void SetDisabledSystems(int number)
    {
        PlayerPrefs.SetInt("adsdisbled", number);
        _SetDisabledSystems(number);
    }

    void _SetDisabledSystems(int number)
    {

        var adFlag = BitwiseFlag.FromInt(number);
        // Each index that is set in the flag turns the network at that position off; unset indexes
        // turn it back on.
        for (int i = 0; i < adSystems.Length; i++)
            adSystems[i].systemEnabled = !adFlag[i];
    }

    public bool IsAdOnRunning
    {
        // Kept in PlayerPrefs as 1 or 0 rather than in a field, so the value is not tied to this
        // object's lifetime.
        get { return PlayerPrefs.GetInt("IAOR") == 1; }
        set
        {
            if (value)
                PlayerPrefs.SetInt("IAOR", 1);
            else PlayerPrefs.SetInt("IAOR", 0);
        }
    }

    public void ShowAd(Action<AdShowResult, string> doneMethod, string data = "")
    {
        if (IsAdAvailable)
        {
            for (int i = 0; i < adSystems.Length; i++)
            {
                if (adSystems[i].IsEnabled && adSystems[i].IsAdAvailable)
                {
                    // Only one pending callback is held; a second ShowAd before the first finishes
                    // replaces it, and the earlier caller is not notified.
                    this.doneMethod = doneMethod;
                    IsAdOnRunning = true;
                    adSystems[i].ShowAd(_AdDone, zone);

                    break;
                }
            }
        }
        else
        {
            Debug.Log("Ad not available");
            // A missing ad is reported at once with an empty system name, and OnAdCompleted is not
            // raised.
            if (doneMethod != null)
                doneMethod(AdShowResult.Failed, string.Empty);
        }
    }

    void _AdDone(AdShowResult result, string systemName)
    {
        IsAdOnRunning = false;
        if (doneMethod != null)
            doneMethod(result, systemName);

        if (OnAdCompleted != null)
            OnAdCompleted(result, systemName);
    }
}
