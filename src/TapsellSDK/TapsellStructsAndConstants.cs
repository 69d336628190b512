/*
 * Plain data types for Tapsell ad results, errors and show options; the serializable ones carry ad
 * and zone identifiers plus completion and reward flags.
 */
using System;

namespace TapsellSDK
{
    [Serializable]
    public class TapsellError
    {
        public string error;
        public string zoneId;
    }

    [Serializable]
    public class TapsellResult
    {
        public string adId;
        public string zoneId;
    }

    [Serializable]
    public class TapsellAdFinishedResult
    {
        public string adId;
        public string zoneId;
        public bool completed;
        public bool rewarded;
    }

    public class TapsellShowOptions
    {
        public static int ROTATION_LOCKED_PORTRAIT = 1;
        public static int ROTATION_LOCKED_LANDSCAPE = 2;
        public static int ROTATION_UNLOCKED = 3;
        public static int ROTATION_LOCKED_REVERSED_PORTRAIT = 4;
        public static int ROTATION_LOCKED_REVERSED_LANDSCAPE = 5;

        /// <summary>
        /// Takes one of the ROTATION constants above and defaults to unlocked rotation.
        /// </summary>
        public int rotationMode = ROTATION_UNLOCKED;
        public bool backDisabled;
        public bool immersiveMode;
        public bool showDialog;
    }
}
