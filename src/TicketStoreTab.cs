/*
 * Store tab that trades 1 gem or 1000 coins for 50 energy and shows a not-enough dialog when the
 * balance is short. While the tab is active, the surrounding ScrollRect is switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketStoreTab : MonoBehaviour
{
    public ScrollRect MyScrollBar;

    void OnEnable()
    {
        MyScrollBar.enabled = false;
    }

    void OnDisable()
    {
        // Re-enables scrolling when the tab closes.
        MyScrollBar.enabled = true;
    }
    
    public void OnGemClick()
    {
        // The balance is checked before it is reduced, so it cannot go below zero here.
        if (MainManager.Instance.MyGem >= 1)
        {
            MainManager.Instance.MyGem -= 1;
            EnergyManager.Instance.EnergyValue += 50;
        }
        else
        {
            UiManager.Instance.ShowSubDialog(SubDialogs.NoGemEnough);
        }
    }

    public void OnCoinClick()
    {
        if (MainManager.Instance.Coin >= 1000)
        {
            MainManager.Instance.Coin -= 1000;
            EnergyManager.Instance.EnergyValue += 50;
        }
        else
        {
            UiManager.Instance.ShowSubDialog(SubDialogs.NoCoin);
        }
    }
}
