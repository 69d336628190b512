/*
 * Fetches the current time from a web time service in a coroutine and reports it through success
 * or error callbacks, hosted by a lazily created singleton.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;

public class WorldTime : MonoBehaviour
{
    static WorldTime _instance;
    /// <summary>
    /// Creates a host GameObject on first use if none exists; OnDestroy clears the slot so the next
    /// access builds a new one.
    /// </summary>
    public static WorldTime Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("_WorldTime");
                _instance = go.AddComponent<WorldTime>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void FetchUctTime(Action<DateTime> onDone, Action<string> onError = null)
    {
        StartCoroutine(_FetchUctTime(onDone, onError));
    }

    IEnumerator _FetchUctTime(Action<DateTime> onDone, Action<string> onError)
    {
        DateTime dtTime = DateTime.MinValue;
        var www = new WWW("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            var webtxt = www.text;
            var textTime = Regex.Match(webtxt, @"(?<=\btime="")[^""]*").Value;
            if (textTime == "")
            {
                www.Dispose();
                if (onError != null)
                    onError("No time in the answer: " + webtxt);
                yield break;
            }
            // The time attribute is divided by 1000 and added as milliseconds, so it is read as
            // microseconds since 1970: 2,000,000 gives two seconds past the epoch.
            var millisecondsSince1970 = Convert.ToInt64(textTime) / 1000d;
            dtTime = new DateTime(1970, 1, 1).AddMilliseconds(millisecondsSince1970);
            if (onDone != null)
                onDone(dtTime);
        }
        else
        {
            if (onError != null)
                onError(www.error);
        }
        www.Dispose();
    }
}
