/*
 * Adapts the Tapsell SDK to the ad-system base. Start initializes the SDK with tapsellKey,
 * requests an ad and installs a reward listener. The availability callback stores the ad id and
 * sets isAvailable. ShowAd plays that ad, clears availability and requests the next ad for the
 * zone it was given. The SDK's finished result is then turned into an AdShowResult for the stored
 * callback.
 */
using System;
using TapsellSDK;
using UnityEngine;

public class TapsellHelper : InterestialAdSystemBase
{
    System.Action<AdShowResult, string> _done;
    public string tapsellKey;
    public bool onlyShowCachedAds;

    string adID;
    bool isAvailable;
    public override bool IsAdAvailable
    {
        get
        {
            return isAvailable;
        }
    }

    void Start()
    {
        Tapsell.initialize(tapsellKey);

        RequestAd("YOUR_TAPSELL_ZONE_ID");

        Tapsell.setRewardListener(_Finished);
    }

    void RequestAd(string zone)
    {
        Tapsell.requestAd(zone, onlyShowCachedAds, onAdAvailableAction, onNoAdAvailableAction,
            onErrorAction, onNoNetworkAction, onExpiringAction);
    }

    public override void ShowAd(Action<AdShowResult, string> done, string data)
    {
        _done = done;

        TapsellShowOptions showOptions = new TapsellShowOptions();
        showOptions.backDisabled = true;
        showOptions.immersiveMode = false;
        showOptions.rotationMode = TapsellShowOptions.ROTATION_LOCKED_LANDSCAPE;
        showOptions.showDialog = false;

        // Plays the id from the latest availability callback; isAvailable is cleared right after,
        // so the manager will not pick this network until a new ad arrives.
        Tapsell.showAd(adID, showOptions);

        isAvailable = false;

        RequestAd(data);
    }

    void _Finished(TapsellAdFinishedResult result)
    {
        // Completed and rewarded maps to Installed, completed without reward maps to Showed, and
        // anything not completed maps to CancelledByUser.
        if (_done != null)
        {
            if (result.completed)
            {
                if (result.rewarded)
                    _done(AdShowResult.Installed, systemName);
                else _done(AdShowResult.Showed, systemName);

            }
            else
            {
                _done(AdShowResult.CancelledByUser, systemName);
            }
        }
    }

    void onAdAvailableAction(TapsellResult result)
    {
        adID = result.adId;
        isAvailable = true;
    }

    void onExpiringAction(TapsellResult result)
    {
        // Only an expiring notice for the held ad clears availability; notices for other ids are
        // ignored.
        if (result.adId == adID)
        {
            isAvailable = false;
        }
    }

    void onNoAdAvailableAction(string result)
    {
    }

    void onErrorAction(TapsellError error)
    {
    }

    void onNoNetworkAction(string result)
    {
    }
}
