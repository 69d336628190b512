/*
 * Shows video ads and pays out their rewards. ShowVideoAd picks a network for the requested reward
 * kind and remembers that kind in CurrentAdForThings. The static adPlay callbacks later read it to
 * grant 200 coins or 10 energy, then reload the game scene. OnFreeCoin goes through
 * InterestialAdManager instead and grants coins from its result. A timed coroutine can show an
 * unprompted coin ad once DistanceShowAd seconds have passed outside gameplay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Net;
using SytaVel;


public class AdManager : MonoBehaviour {

    static AdManager _refrence;
    public static AdManager Instance { get {return _refrence; } }

    [HideInInspector]
    public bool TapsellIsAvailableSkippable;
    [HideInInspector]
    public bool TapsellIsAvailableNonSkippable;
    [HideInInspector]
    public bool TapsellIsPlayed;
    [HideInInspector]
    public bool TapsellIsSuccesFull;
    [HideInInspector]
    public int AvailableAward;
    /// <summary>
    /// Static so that the static adPlay callbacks can read it; it holds the reward kind of the most
    /// recent ShowVideoAd call.
    /// </summary>
    public static AdForThing CurrentAdForThings = AdForThing.Blit;
    /// <summary>
    /// AdPlayIsAvailable marks a rewarded adPlay ad as ready and AdPlayDontReward marks a
    /// non-rewarded one; onAdAvailable sets both.
    /// </summary>
    [HideInInspector]
    public static bool AdPlayIsAvailable;
    [HideInInspector]
    public static bool AdPlayDontReward;

    bool _checkTapsell;
         

    bool _checkTime;

    public bool AdPlayAvableble
    {
        get
        {
            return AdPlayIsAvailable;
        }
    }
    /// <summary>
    /// Resolves a host name synchronously, so the caller waits for DNS; any exception, including
    /// having no network, is read as offline.
    /// </summary>
    public bool HasConnection()
    {
        try
        {
            Dns.GetHostEntry("www.google.com");
            return true;
        }
        catch
        {
            return false;
        }
    }

    void Awake()
    {
        _refrence = this;
    }

    public bool Zoori;

    public int DistanceShowAd;

    public int LastShowAd;

    public int DistanceShowSytaVel;

    public int LastShowSytaVel;

    Action<bool> AdVideoSuccesState;

    void OnEnable()
    {
        // Starts the ad interval when the component is enabled, so no timed ad shows within
        // DistanceShowAd seconds of that.
        LastShowAd = (int)Time.time;
    }
    void Start ()
    {
    }


    public static void onAdAvailable(bool rewardBase)
    {
        if (rewardBase)
            AdPlayIsAvailable = true;
        else
            AdPlayDontReward = true;
    }

    /// <summary>
    /// Pays out for a finished adPlay ad: 200 coins for a Coin request, 10 energy for a Blit
    /// request and nothing for other kinds; rewardBase does not change the grant. The game scene is
    /// reloaded in every case.
    /// </summary>
    public static void onAdComplete(bool rewardBase)
    {
        if (rewardBase)
        {
            if (CurrentAdForThings == AdForThing.Coin)
            {
                MainManager.Instance.Coin += 200;
                UiManager.Instance.ShowSubDialog(SubDialogs.VideoAdGiftCoin);
            }
            else if (CurrentAdForThings == AdForThing.Blit)
            {
                EnergyManager.Instance.EnergyValue += 10;
                UiManager.Instance.ShowSubDialog(SubDialogs.VideoAdGiftBlit);
            }
        }
        else
        {
            if (CurrentAdForThings == AdForThing.Coin)
            {
                MainManager.Instance.Coin += 200;
                UiManager.Instance.ShowSubDialog(SubDialogs.VideoAdGiftCoin);
            }
            else if (CurrentAdForThings == AdForThing.Blit)
            {
                EnergyManager.Instance.EnergyValue += 10;
                UiManager.Instance.ShowSubDialog(SubDialogs.VideoAdGiftBlit);
            }
        }
        SceneLoader.Instance.LoadGameSceneFromAdVideo();
    }

    /// <summary>
    /// Grants 200 coins with no dialog, whatever reward was requested, then reloads the game scene.
    /// </summary>
    public static void onInstallationComplete()
    {
        MainManager.Instance.Coin += 200;
        SceneLoader.Instance.LoadGameSceneFromAdVideo();
    }

    public static void onAdFail()
    {
        SceneLoader.Instance.LoadGameSceneFromAdVideo();
    }


    void Update ()
    {

        if (!_checkTapsell)
        {
            _checkTapsell = true;
        }
    }
    IEnumerator WaitForCheckTapsell(float s)
    {
        yield return new WaitForSeconds(s);
    }


    IEnumerator WaitForCheckTime(float s)
    {
        yield return new WaitForSeconds(s);
        // Example: with DistanceShowAd at 120 and the last ad at 300, an ad shows once Time.time
        // reaches 420, but only outside gameplay; the timer resets only when an ad shows.
        if (Time.time - LastShowAd >= DistanceShowAd && !MainManager.Instance.InGame)
        {
            Debug.Log("ShowVideo");
            ShowVideoAd(TapsellType.Skippable, AdForThing.Coin, (obj) => { });

            LastShowAd = (int)Time.time;
        }
        _checkTime = false;

    }
    /// <summary>
    /// Routes one ad request by type. Succes gets false when nothing can be shown, except in two
    /// cases: on the non-skippable path without internet only the NoInternet dialog appears, and
    /// when only a skippable ad is ready nothing happens.
    /// </summary>
    public void ShowVideoAd(TapsellType adType, AdForThing adFor, Action<bool> Succes)
    {
        switch (adType)
        {
            case TapsellType.NonSkippable:
                if (HasConnection())
                {
                    if (TapsellIsAvailableNonSkippable)
                    {
                        ShowTapsellNS(adFor ,(obj) => 
                        {

                            Succes(obj);
                        });
                    }
                    else if(!TapsellIsAvailableSkippable)
                    {
                        Succes(false);
                        UiManager.Instance.ShowSubDialog(SubDialogs.NoAvaibleVideoAds);
                    }
                }
                else
                {
                    UiManager.Instance.ShowSubDialog(SubDialogs.NoInternet);
                }
                break;
            case TapsellType.Skippable:
                {
                    Zoori = true;
                    if (TapsellIsAvailableSkippable)
                    {
                        ShowTapsellS(adFor, (obj) => 
                        {
                            Succes(obj);                       
                        });
                    }
                    else if(AdPlayIsAvailable || AdPlayDontReward)
                    {
                        // TryAgain requests are never served by adPlay, and Succes is not called
                        // for them on this path.
                        if(adFor != AdForThing.TryAgain)
                        {
                            // The rewarded adPlay variant is preferred over the non-rewarded one.
                            if(AdPlayIsAvailable)
                            ir.adPlay.plugin.adPlay.showAd(true);
                            else if(AdPlayDontReward)    
                            ir.adPlay.plugin.adPlay.showAd(false);
                        }
                    }
                    else
                    {
                        UiManager.Instance.ShowSubDialog(SubDialogs.NoAvaibleVideoAds);
                        Succes(false);
                    }
                }
                break;

        }
        // Set after the show call; the adPlay callbacks read it when the ad finishes.
        CurrentAdForThings = adFor;
    }
    public void ShowSytaVel()
    {
        if (SytaVelProduct.IsLoaded)
        {
            SytaVelProduct.ShowProduct(OnSytaVelAdClick);
            // Game time is frozen while the product is on screen; OnSytaVelAdClick restores it.
            Time.timeScale = 0;
            LastShowSytaVel = (int)Time.time;
        }
    }

    public void OnSytaVelAdClick()
    {
        Time.timeScale = 1;
        SceneLoader.Instance.LoadGameSceneFromAdVideo();
    }

    public void ShowTapsellS(AdForThing c, Action<bool> skippAction)
    {
    }

    public void ShowTapsellNS(AdForThing c, Action<bool> NounSkipp)
    {
    }

    public void ShowZoori()
    {
    }

    public bool ZooriAvaible;

    Action<bool> TryAgainAction;

    public void OnFreeCoin()
    {
        // Requires the DNS check to pass before asking InterestialAdManager, which picks the first
        // enabled network with an ad; the manager's own zone is passed as data.
        if(HasConnection())
        InterestialAdManager.Instance.ShowAd((state, name) =>
        {
            switch (state)
            {
                case AdShowResult.Failed:
                    UiManager.Instance.ShowSubDialog(SubDialogs.NoTapsell);
                    break;
                case AdShowResult.CancelledByUser:
                    UiManager.Instance.ShowSubDialog(SubDialogs.NoFinishTapsell);
                    break;
                // A full view earns the same 200 coins whether it was rewarded or not.
                case AdShowResult.Showed:
                case AdShowResult.Installed:
                    MainManager.Instance.Coin += 200;
                    UiManager.Instance.ShowSubDialog(SubDialogs.VideoAdGiftCoin);
                    break;
                default:
                    break;
            }
        }, InterestialAdManager.Instance.zone);
        else UiManager.Instance.ShowSubDialog(SubDialogs.NoInternet);
    }
}
