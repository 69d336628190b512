/*
 * Stands in for the adPlay video ad plugin (ir.adPlay.plugin.adPlay): showAd prints the call; no ad
 * is played and no callback is made.
 */
using UnityEngine;

namespace ir.adPlay.plugin
{
    public static class adPlay
    {
        public static void showAd(bool rewarded)
        {
            Debug.Log("adPlay.showAd " + rewarded);
        }
    }
}
