/*
 * Stands in for the Charkhoone subscription billing SDK (CharkhooneIAP, a script on the managers
 * prefab). Unpaid unless Paid is set (by a test alone): the user is not registered and Subscribe
 * never reports back. When paid, the user is registered and Subscribe reports a new token.
 */
using System;
using UnityEngine;

public class CharkhooneIAP : MonoBehaviour
{
    public static bool Paid;

    public string dailySubscriptionItem;

    public void IsUserRegistered(Action<bool> done)
    {
        done(Paid);
    }

    public void Subscribe(Action<bool, string, string, string> done)
    {
        Debug.Log("CharkhooneIAP.Subscribe " + dailySubscriptionItem);
        if (Paid)
            done(true, dailySubscriptionItem, Guid.NewGuid().ToString("N"), "");
    }
}
