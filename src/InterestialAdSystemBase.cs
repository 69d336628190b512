/*
 * Base for each ad network: a network counts as enabled only when both its inspector switch and
 * the flag set by the manager's mask allow it.
 */
using UnityEngine;
using System;

public abstract class InterestialAdSystemBase : MonoBehaviour
{
    public string systemName;

    public bool ManualEnabled = true;

    [HideInInspector]
    public bool systemEnabled = true;

    public bool IsEnabled
    {
        get
        {
            return ManualEnabled && systemEnabled;
        }
    }

    public abstract bool IsAdAvailable { get; }

    public abstract void ShowAd(Action<AdShowResult, string> done, string data = "");
}
