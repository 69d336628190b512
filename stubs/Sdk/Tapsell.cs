/*
 * Stands in for the Tapsell video ad SDK (TapsellSDK.Tapsell). Every request is answered at once with
 * a new ad id through its available callback; showAd plays a blank ad to its end, so the reward
 * listener hears that ad completed and rewarded. The result types are the SDK's own, in
 * TapsellStructsAndConstants.cs.
 */
using System;
using UnityEngine;

namespace TapsellSDK
{
    public static class Tapsell
    {
        static Action<TapsellAdFinishedResult> rewardListener;
        static int lastAdId;

        public static void initialize(string key)
        {
            Debug.Log("Tapsell.initialize " + key);
        }

        public static void requestAd(string zoneId, bool cached, Action<TapsellResult> onAdAvailableAction,
            Action<string> onNoAdAvailableAction, Action<TapsellError> onErrorAction,
            Action<string> onNoNetworkAction, Action<TapsellResult> onExpiringAction)
        {
            TapsellResult result = new TapsellResult();
            result.adId = (++lastAdId).ToString();
            result.zoneId = zoneId;
            onAdAvailableAction(result);
        }

        public static void showAd(string adId, TapsellShowOptions showOptions)
        {
            Debug.Log("Tapsell.showAd " + adId);
            TapsellAdFinishedResult result = new TapsellAdFinishedResult();
            result.adId = adId;
            result.completed = true;
            result.rewarded = true;
            if (rewardListener != null)
                rewardListener(result);
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            rewardListener = listener;
        }
    }
}
