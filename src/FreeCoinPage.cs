/*
 * Gives a one-time 500-coin gift for each of two social links and keeps the record in PlayerPrefs,
 * so the tick marks survive restarts. The gift is granted before the connection check, so a tap
 * while offline still pays out once and then shows the no-internet dialog.
 */
using UnityEngine;

public class FreeCoinPage : MonoBehaviour
{
    public string TelegramLink;
    public string InstagramLink;

    public GameObject TelegramTick;
    public GameObject InstagramTick;

    public bool TelegramGiftUsed
    {
        get { return PlayerPrefs.GetInt("TelegramGiftUsed") == 1; }
        set { PlayerPrefs.SetInt("TelegramGiftUsed", 1); }
    }

    public bool InstagramGiftUsed
    {
        get { return PlayerPrefs.GetInt("InstagramGiftUsed") == 1; }
        set { PlayerPrefs.SetInt("InstagramGiftUsed", 1); }
    }

    void OnEnable()
    {
        // Refreshing on every enable keeps the ticks in step with gifts granted earlier.
        TelegramTick.SetActive(TelegramGiftUsed);
        InstagramTick.SetActive(InstagramGiftUsed);
    }

    public void OnTelegramClick()
    {
        if (!TelegramGiftUsed)
        {
            MainManager.Instance.Coin += 500;
            TelegramGiftUsed = true;
            TelegramTick.SetActive(true);
        }

        // TelegramLink is appended as the domain parameter, so it holds only the name, not a full
        // address.
        if (AdManager.Instance.HasConnection())
            Application.OpenURL("tg://resolve?domain=" + TelegramLink);
        else
            UiManager.Instance.ShowSubDialog(SubDialogs.NoInternet);
    }

    public void OnInstagramClick()
    {
        if (!InstagramGiftUsed)
        {
            MainManager.Instance.Coin += 500;
            InstagramGiftUsed = true;
            InstagramTick.SetActive(true);
        }

        if (AdManager.Instance.HasConnection())
            Application.OpenURL("instagram://user?username=examplestudio");
        else
            UiManager.Instance.ShowSubDialog(SubDialogs.NoInternet);
    }

    public void OnVideoAdClick()
    {
        AdManager.Instance.OnFreeCoin();
    }

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }
}
