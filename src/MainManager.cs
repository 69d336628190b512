/*
 * Holds game state: it exposes the current level number, mode flags and persistent currency
 * through a static Instance, and registers handlers for VelmeRel.Alraren events at Start. Coins,
 * gems, the ads flag and audio volume are read from and written to PlayerPrefs on each access,
 * while the level and mode fields live only in memory. Level data is read from
 * LevelManager.Instance, which its own Awake must assign before these members are used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using VelmeRel;

public class MainManager : MonoBehaviour
{
    public int MinDpi = 300;

    public int ConcertCountMusic;
    public UnityEngine.UI.Text a;
    public UnityEngine.UI.Text b;
    #region Refrence
    private static MainManager _refrence = null;


    public static MainManager Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion


    public bool UnlimitedEdition;

    public int CurrentScene;

    public int LevelNumber;

    public bool Concert;

    public bool GroupPerformance;

    public int DifficultyLevel;


    /// <summary>
    /// Every branch returns FileName[0] of the current level, so the Concert, GroupPerformance and
    /// DifficultyLevel values don't change the result; LevelNumber is 1-based.
    /// </summary>
    public string MapLevelName
    {
        get
        {
            if (!Concert)
            {
                if (!GroupPerformance)
                {
                    if (DifficultyLevel == 1)
                    {
                        return LevelManager.Instance.levels[LevelNumber - 1].FileName[0];
                    }
                    else
                    {
                        return LevelManager.Instance.levels[LevelNumber - 1].FileName[0];
                    }
                }
                else
                {
                    if (DifficultyLevel == 1)
                    {
                        return LevelManager.Instance.levels[LevelNumber - 1].FileName[0];
                    }
                    else
                    {
                        return LevelManager.Instance.levels[LevelNumber - 1].FileName[0];
                    }
                }
            }
            else
            {
                return LevelManager.Instance.levels[LevelNumber - 1].FileName[0];
            }
        }
    }

    public int RewardGem = 1;
    public int RewardCoin = 1;


    public int GoMenuPage = 1;

    public int FirstGiftCoin = 1000;
    /// <summary>
    /// A key with nothing saved returns FirstGiftCoin, so the first read yields 1000 and an
    /// increment of 50 then stores 1050.
    /// </summary>
    public int Coin
    {
        get
        {
            return PlayerPrefs.GetInt("Coin", FirstGiftCoin);
        }
        set
        {
            PlayerPrefs.SetInt("Coin", value);
        }
    }

    public int PurchasedGem
    {
        get
        {
            return PlayerPrefs.GetInt("Gem",0);
        }
        set
        {
            PlayerPrefs.SetInt("Gem", value);
        }
    }


	public int MyGem
	{
		get
		{
			return PlayerPrefs.GetInt("MyGem", 0);
		}
		set
		{
			PlayerPrefs.SetInt("MyGem", value);
		}
	}

    /// <summary>
    /// Maps the two flags to 0-3: solo with difficulty 1 is 0, solo otherwise is 1, group with
    /// difficulty 1 is 2 and group otherwise is 3; any difficulty other than 1 counts as the
    /// second.
    /// </summary>
    public int CurrentModeNumber
    {
        get
        {
            if (GroupPerformance)
            {
                if (DifficultyLevel == 1)
                {
                    return 2;
                }
                else
                {
                    return 3;
                }
            }
            else
            {
                if (DifficultyLevel == 1)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }

        }
    }

    public int TwoStarAllowedMistake;

    public bool EventMatch;

    public LevelManager.SalonDetails CurrentSalon;

    public Vector2 LastPositionContentSlider;

    public bool AdsDontShow
    {
        get { return PlayerPrefs.GetInt("AdsDontShow") == 1; }
        // The setter stores 1 whatever value is assigned.
        set { PlayerPrefs.SetInt("AdsDontShow",1); }
    }

    public bool UnlockPlan;

    public List<int> UnlockedButtonsNumberLevel;

    public bool InGame;

    public List<AudioListener> CurrentAudioListeners;

    public bool ToturialMatch;


    /// <summary>
    /// Adds both star counters of every level, e.g. one level with Stars 3 and StarsConcert 2 plus
    /// another with Stars 1 gives 6.
    /// </summary>
    public int Stars()
    {
        int c = 0;

        for (int j = 0; j < LevelManager.Instance.levels.Length; j++)
        {
            c += LevelManager.Instance.levels[j].Stars;
            c += LevelManager.Instance.levels[j].StarsConcert;
        }
        return c;
    }

    public int Crown()
    {
        int c = 0;

        for (int j = 0; j < LevelManager.Instance.levels.Length; j++)
        {
            if (LevelManager.Instance.levels[j].Crown) c++;
        }
        return c;
    }

    void Awake()
    {
        _refrence = this;
        // Screen.dpi is 0 when Unity cannot determine it, so that case keeps the full resolution;
        // e.g. a 2560x1440 screen at 400 dpi becomes 1280x720 fullscreen.
        if (Screen.dpi > MinDpi)
        {
            Screen.SetResolution(Screen.width / 2, Screen.height / 2, true);
        }
    }

    public string hour;
    public string minute;
    public string second;
    public string and;

    void Start()
    {
        // A saved LastLevelUnlocked of 0, which is the default, triggers the StartGame path that
        // unlocks the first level.
        if (LevelManager.Instance.LastLevelUnlocked==0)
        {
            LevelManager.Instance.LevelUnlocker(true);
        }
        StartCoroutine(WaitForShowAdad(1));

        // Assigning goes through the setter, which both saves 1 and applies it to
        // AudioListener.volume on every launch.
        AudioListenersValume = 1;

        Alraren.OnMessage += Alraren_OnMessage;
        Alraren.OnReward += Alraren_OnReward;
        Alraren.OnSubscribtionRequest += Alraren_OnSubscribtionRequest;
        Alraren.OnUserStateChanged += Alraren_OnUserStateChanged;
    }

    private void Alraren_OnUserStateChanged(bool obj)
    {
    }

    private void Alraren_OnSubscribtionRequest()
    {
        StoreManager.Instance.PurchaseItem("santoori_daily_subscription");
    }

    private void Alraren_OnReward(int rewardCount)
    {
        Instance.UnlimitedEdition = true;
        Instance.AdsDontShow = true;
        // Rewards scale by count: rewardCount 3 with RewardGem 1 adds 3 gems, and with RewardCoin
        // 1 it adds 3 coins.
        Instance.MyGem += rewardCount * RewardGem;
        Instance.Coin += rewardCount * RewardCoin;
        UiManager.Instance.ShowSubDialog(SubDialogs.AlrarenReward);
    }

    private void Alraren_OnMessage(Messages message)
    {
        // Only two messages show a dialog; every other value is ignored.
        switch (message)
        {
            case Messages.None:
                break;
            case Messages.CongratsOnSubscribe:
                UiManager.Instance.ShowSubDialog(SubDialogs.CongratsOnSubscribe);
                break;
            case Messages.DidntReceiveProductList:
                break;
            case Messages.TryingToGetTheList:
                break;
            case Messages.YourSubscriptionOfferExpiredPleaseSubScribeAgain:
                break;
            case Messages.CannotConnectToServerToFetchTime:
                UiManager.Instance.ShowSubDialog(SubDialogs.CannotConnectToServerToFetchTime);
                break;
            default:
                break;
        }
    }

    private  IEnumerator WaitForShowAdad(float s)
    {
        yield return new WaitForSeconds(s);
        yield return new WaitForSeconds(0.1f);
    }

    public void ShowAdad()
    {
    }

    public void HideAdad()
    {
    }


	public float AudioListenersValume
	{
		set 
		{ 
			PlayerPrefs.SetFloat("AudioValume", value);
			// The getter reads only the saved value, so a change made to AudioListener.volume
			// elsewhere isn't reflected here.
			AudioListener.volume = value;
		}

		get
		{
			return PlayerPrefs.GetFloat("AudioValume", 1.0f);
		}
	}

	void Update()
	{
		// Debug-only cheat: pressing J adds 100 gems and 1400 coins.
		if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.J))
		{
			MyGem += 100;
			Coin += 1400;
		}
	}

	#region Time
	/// <summary>
	/// Hours appear only from 3600 seconds up, and no part is zero-padded: 3725 gives hours 1, and
	/// the remaining 125 gives minutes 2 and seconds 5, producing 1:2':5"; 65 gives 1':5".
	/// </summary>
	public string GetTimeString(int totalSeconds)
	{
		string s = string.Empty;

		if (totalSeconds >= 3600)
		{
			int hours = totalSeconds / 3600;
			totalSeconds %= 3600;

			s += hours + ":";
		}
		

		int minutes = totalSeconds / 60;
		totalSeconds %= 60;

		s += minutes + "':";
		s += totalSeconds + "\"";
		return s;
	}

	/// <summary>
	/// Lists the parts smallest first, skips zero parts and joins them with the and string. With
	/// 3725.9 seconds the floors give 1 h, 2 min and 5 s, built as second 5, and, minute 2, and,
	/// hour 1 using the hour, minute, second and and strings. Values under one second yield an
	/// empty string.
	/// </summary>
	public string GetTimeString2(float totalSeconds)
	{
		int hours = Mathf.FloorToInt(totalSeconds / 3600);
		totalSeconds %= 3600;

		int minutes = Mathf.FloorToInt(totalSeconds / 60);
		totalSeconds %= 60;

		int seconds = Mathf.FloorToInt(totalSeconds);

		var timerString = new StringBuilder ();
		if(seconds>0)
		{
			timerString.Append(second);
			timerString.Append(" ");
			timerString.Append(seconds);
		}

		if(minutes>0)
		{
			if(timerString.Length>0)
			{
				timerString.Append(" ");
				timerString.Append(and);
				timerString.Append(" ");
			}
			timerString.Append(minute);
			timerString.Append(" ");
			timerString.Append(minutes);
		}

		if(hours>0)
		{
			if(timerString.Length>0)
			{
				timerString.Append(" ");
				timerString.Append(and);
				timerString.Append(" ");
			}
			timerString.Append(hour);
			timerString.Append(" ");
			timerString.Append(hours);
		}

		return timerString.ToString ();
	}
	#endregion
}
