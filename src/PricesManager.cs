/*
 * Exposes one component through the static Inctance, assigned in Awake, to supply a coin price for
 * unlocking a level.
 */
using UnityEngine;

public class PricesManager : MonoBehaviour 
{
    // Reference
    private static PricesManager _refrence = null;

    public static PricesManager Inctance
    {
        get { return _refrence; }
    }

    public int GameOverUnlockLevelCoinPrice;

    private void Awake()
    {
        _refrence = this;
    }
}
