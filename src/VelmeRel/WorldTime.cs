/*
 * Supplies the current date from an online time service and caches it, so requests within 15
 * minutes of a fetch are answered locally by adding elapsed device time to the fetched date. A
 * lazily created singleton hosts the coroutine, GetTime is the entry point, and results arrive
 * through callbacks, either at once or after the web request ends. Debug builds shift the result
 * by a serialized number of days.
 */
using System;
using System.Collections;
using UnityEngine;

namespace VelmeRel {
    public class WorldTime : MonoBehaviour {
        private static WorldTime _instance;
        public static WorldTime Instance {
            get {
                // With no instance in the scene, one is created on a new host GameObject at first
                // use.
                if (_instance == null) {
                    var g = new GameObject("_WorldTime");
                    _instance = g.AddComponent<WorldTime>();
                }
                return _instance;
            }
        }
        
        #region Force Time For Demo
        [SerializeField]
        private int additionalDays;
        #endregion

        private DateTime localFetchingTime;
        private DateTime lastFetchedTime;

        void Awake() {
            _instance = this;
        }

        void OnDestroy() {
            _instance = null;
        }

        public static void GetTime(Action<DateTime> onDone, Action<string> onError = null) {
            Instance.FetchUctTime(onDone, onError);
        }

        private void FetchUctTime(Action<DateTime> onDone, Action<string> onError = null) {
            // localFetchingTime starts at DateTime.MinValue, so the first call sees a huge span
            // and fetches.
            TimeSpan span = DateTime.Now - localFetchingTime;

            if (span.TotalMinutes > 15) {
                // Calls made before a fetch completes each start their own request, since the
                // cache time is only set on success.
                StartCoroutine(_FetchUctTime(onDone, onError));
            } else {
                // E.g. fetched at 10:00 device time and called at 10:10, this returns the fetched
                // date plus 10 minutes.
                var current = lastFetchedTime + span;
                if (Debug.isDebugBuild)
                    current += new TimeSpan(additionalDays, 0, 0, 0);
                if (onDone != null)
                    onDone(current);
            }
        }

        private IEnumerator _FetchUctTime(Action<DateTime> onDone, Action<string> onError) {
            DateTime dateTime = DateTime.MinValue;

            const string url = "https://api.timezonedb.com/v2.1/get-time-zone?key=YOUR_TIMEZONEDB_API_KEY&format=json&by=zone&zone=Asia/Tehran";
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) { if (onError != null) onError(www.error); yield break; }
            var json = www.text;
            if (json.IndexOf("formatted") == -1) { if (onError != null) onError("No time in the answer: " + json); yield break; }
            // Offsets assume text like formatted":"YYYY-MM-DD: +12 skips the key, quotes and colon
            // to the year, +17 reaches the month, +20 the day.
            string year = json.Substring(json.IndexOf("formatted") + 12, 4);
            string month = json.Substring(json.IndexOf("formatted") + 17, 2);
            string day = json.Substring(json.IndexOf("formatted") + 20, 2);

            Debug.Log(year + month + day);
            // Only the date is kept, so the fetched value is midnight of that day.
            dateTime = new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));

            lastFetchedTime = dateTime;
            // Device time of the fetch, which FetchUctTime uses to age the cache.
            localFetchingTime = DateTime.Now;

            if (Debug.isDebugBuild) {
                var additional = new TimeSpan(additionalDays, 0, 0, 0);
                if (onDone != null)
                    onDone(dateTime + additional);
            } else {
                if (onDone != null)
                    onDone(dateTime);
            }
        }
    }
}
