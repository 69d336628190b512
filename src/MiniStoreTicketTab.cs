/*
 * Trades one gem for 50 energy on click, or shows the not-enough-gems dialog when no gem is left.
 */
using UnityEngine;

public class MiniStoreTicketTab : MonoBehaviour {
    public void OnGemClick()
    {
        if (MainManager.Instance.MyGem >= 1)
        {
            MainManager.Instance.MyGem--;
            EnergyManager.Instance.EnergyValue += 50;
        }

        else
            UiManager.Instance.ShowSubDialog(SubDialogs.NoGemEnough);
    }
}
