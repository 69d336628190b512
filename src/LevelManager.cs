/*
 * Holds the inspector-configured list of levels and persists each level's progress in PlayerPrefs
 * under keys built from its LevelName. Awake publishes the static Instance and unlocks fixed
 * starting levels, and LevelUnlocker unlocks the levels linked from the level MainManager reports
 * as current, recording them back in MainManager. Progress getters read PlayerPrefs on every
 * access, so nothing is cached, and two levels with the same LevelName share all their saved
 * values.
 */
using UnityEngine;
using System;

public class LevelManager : MonoBehaviour
{
    #region Refrence
    private static LevelManager _refrence = null;


    public static LevelManager Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion

    /// <summary>
    /// Indexed from 0 while level numbers elsewhere are 1-based, so level N lives at levels[N - 1].
    /// </summary>
    public  LevelManager.LevelDetail[] levels;
    public static bool LevelsLoad;

    void Awake()
    {
        _refrence = this;
        LevelsLoad = true;
        // These writes need at least 36 entries, and the debug block below at least 42; the
        // unlocks are persisted, so each launch rewrites the same values.
        levels[0].UnLock = true;
        levels[8].UnLock = true;
        levels[17].UnLock = true;
        levels[26].UnLock = true;
        levels[35].UnLock = true;
        // Debug builds also grant full results on levels 6 and 7 and unlock several later levels.
        if (Debug.isDebugBuild)
        {
            levels[6].Stars=3;
            levels[6].StarsConcert=3;

            levels[6].Gems = 3;
            levels[6].GemHardConcert= 3;
            levels[6].Crown = true;
            levels[5].Stars=3;
            levels[5].StarsConcert=3;
            levels[5].Gems = 3;
            levels[5].GemHardConcert= 3;
            levels[5].Crown = true;
            levels[41].UnLock = true;
            levels[32].UnLock = true;
            levels[10].UnLock = true;
            levels[30].UnLock = true;
            levels[32].UnLock = true;
        }
    }

    public int LastLevelUnlocked
    {
        get
        {
            // Defaults to 0 when never saved, which MainManager.Start treats as a first launch.
            return PlayerPrefs.GetInt("LastLevelUnlocked", 0);
        }
        set
        {
            PlayerPrefs.SetInt("LastLevelUnlocked", value);
        }
    }
    
    /// <summary>
    /// StartGame true only ensures the first level is unlocked; otherwise the friends of the
    /// current level are unlocked once, guarded by its persisted TryToUnlockFriends flag. For
    /// example, with LevelNumber 3 and FriendsLevel {4, 5}, levels[3] and levels[4] are unlocked, 4
    /// and 5 are added to UnlockedButtonsNumberLevel and UnlockPlan is set; a second call for level
    /// 3 does nothing.
    /// </summary>
    public void LevelUnlocker(bool StartGame = false)
    {
        if (!StartGame)
        {
            if (!levels[MainManager.Instance.LevelNumber - 1].TryToUnlockFriends)
            {
                // The flag is set before the loop, so even a level with no friends counts as
                // handled and is never tried again.
                levels[MainManager.Instance.LevelNumber - 1].TryToUnlockFriends = true;
                for (int i = 0; i < levels[MainManager.Instance.LevelNumber - 1].FriendsLevel.Length; i++)
                {
                    // FriendsLevel holds 1-based level numbers, hence the - 1 when indexing.
                    levels[levels[MainManager.Instance.LevelNumber - 1].FriendsLevel[i] - 1].UnLock = true;
                    MainManager.Instance.UnlockedButtonsNumberLevel.Add(levels[MainManager.Instance.LevelNumber - 1].FriendsLevel[i]);
                    MainManager.Instance.UnlockPlan = true;
                }
            }
        }
        else
        {
            levels[0].UnLock = true;
        }
    }


    /// <summary>
    /// Sums both gem counters across all levels, e.g. one level with Gems 2 and GemHardConcert 1
    /// plus another with 3 and 0 gives 6.
    /// </summary>
    public int TakedGemCount()
    {
        int c = 0;
        for (int j = 0; j < levels.Length; j++)
        {
            c += levels[j].Gems;
            c += levels[j].GemHardConcert;
        }
        return c;
    }

    [Serializable]
    public class VocalSpeacking
    {
        public float Start;
        public float End;
    }

    [Serializable]
    public class VocalSpeakingList
    {
        public VocalSpeacking[] MyVocal;
    }

    [Serializable]
    public class Mode
    {
        private string levelName;

        /// <summary>
        /// Must be called before Stars or Crown are used; while levelName is still null the key is
        /// built from Name alone, since concatenating null yields an empty string.
        /// </summary>
        public void SetRefrence(string l)
        {
            levelName = l;
        }

        public int Stars
        {
            get
            {
                return PlayerPrefs.GetInt(levelName + Name + "Stars");
            }
            set
            {
                PlayerPrefs.SetInt(levelName + Name + "Stars", value);
            }
        }
        public bool Crown
        {
            set
            {
                // Any assignment, including false, stores 1, so this property can only ever turn
                // the flag on.
                PlayerPrefs.SetInt(levelName + Name + "Crown", 1);
            }
            get
            {
                return PlayerPrefs.GetInt(levelName + Name + "Crown") == 1;
            }
        }
        public string Name;
        public string FileName;
        public LevelType Type;

        public AudioClip GangAudio;
        public AudioClip VocalistAudio;
        public AudioClip SantoorAudio;

        public float LevelTime;
    }

    [Serializable]
    public class LevelDetail
    {
        public string LevelName;
        public LevelField Field;
        public int LevelNumber;
        public int[] GemDarsad;

        public LevelRequisite Requisite;
        public int RequisiteMin;
        public LevelType Type;

        public int[] FriendsLevel;
        /// <summary>
        /// Saved under LevelName + "Gems"; a level with nothing saved reads 0.
        /// </summary>
        public int Gems
        {
            set
            {
                PlayerPrefs.SetInt(LevelName + "Gems", value);
            }
            get
            {
                return PlayerPrefs.GetInt(LevelName + "Gems");
            }
        }
        public int GemHardConcert
        {
            set
            {
                // Stored under the key suffix GemConcert, which differs from the property name.
                PlayerPrefs.SetInt(LevelName + "GemConcert", value);
            }
            get
            {
                return PlayerPrefs.GetInt(LevelName + "GemConcert");
            }
        }
           public bool UnLock
        {
            set
            {
                // As with the other bool flags here, the assigned value is ignored and 1 is
                // stored.
                PlayerPrefs.SetInt(LevelName + "UnLock", 1);
            }
            get
            {
                return PlayerPrefs.GetInt(LevelName + "UnLock") == 1;
            }
        }
        public bool TryToUnlockFriends
        {
            set
            {
                PlayerPrefs.SetInt(LevelName + "TryToUnlockFriends", 1);
            }
            get
            {
                return PlayerPrefs.GetInt(LevelName + "TryToUnlockFriends", 0) == 1;
            }
        }

        public int Stars
        {
            set
            {
                PlayerPrefs.SetInt(LevelName + "Stars", value);
            }
            get
            {
                return PlayerPrefs.GetInt(LevelName + "Stars");
            }
        }
        public int StarsConcert
        {
            set
            {
                PlayerPrefs.SetInt(LevelName + "StarsConcert", value);
            }
            get
            {
                return PlayerPrefs.GetInt(LevelName + "StarsConcert");
            }
        }

            public bool Crown
        {
            set
            {
                PlayerPrefs.SetInt(LevelName + "Crown", 1);
            }
            get
            {
                return PlayerPrefs.GetInt(LevelName + "Crown") == 1;
            }
        }
        public bool CoinPurchased
        {
            set
            {
                // The key suffix is Purchased, which differs from the property name.
                PlayerPrefs.SetInt(LevelName + "Purchased", 1);
            }
            get
            {
                return PlayerPrefs.GetInt(LevelName + "Purchased") == 1;
            }
        }
        public bool FirstUseConcert
        {
            set
            {
                PlayerPrefs.SetInt(LevelName + "FirstUseConcert", 1);
            }
            get
            {
                return PlayerPrefs.GetInt(LevelName + "FirstUseConcert") == 1;
            }
        }

        public string[] FileName;
        public float[] LevelTime;

        public AudioClip[] GangAudio;
        public AudioClip[] VocalistAudio;
        public AudioClip[] SantoorAudio;
        public VocalSpeakingList[] MySpeackingTime;

        public string TitleLevel;
    }

    [Serializable]
    public class SalonDetails
    {
        public string Name;
        public int SalonNumber;
        public Sprite Goldon;
        public Sprite Lamp;
        public Sprite Parde;
        public Sprite Farsh;
    }
}
