/*
 * Loads level timing data from text assets under Resources and hands it back through callbacks.
 * LoadLevel and CounterPoints each start a coroutine that loads the asset, waits a frame, then
 * parses the text into a LevelDetails object. LoadLevel fills _myLevel and passes the whole object
 * on, while CounterPoints fills the separate _myLevelCounter and passes only the summed point
 * count. The text holds three sections of numbers, one per line, then a speed section, and each
 * section ends at a line starting with "*".
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelDetails
{
	public LevelDetails ()
	{

	}

	public string Name;
	public List<float> Line1PointTime;
	public List<float> Line2PointTime;
	public List<float> Line3PointTime;
	public float LevelSpeed;
	public bool ThisPointAward1;
	public bool ThisPointAward2;
	public bool ThisPointAward3;

	public int Line1PointsNumber
	{
		// Each list is seeded with a leading 0 before parsing, so subtracting 1 gives the number
		// of parsed points; e.g. a section of 1.5 and 3.0 yields [0, 1.5, 3.0] and a count of 2.
		get { return Line1PointTime.Count - 1; }
	}

	public int Line2PointsNumber
	{
		get { return Line2PointTime.Count - 1; }
	}

	public int Line3PointsNumber
	{
		get { return Line3PointTime.Count - 1; }
	}

	public float DelayedTime
	{
		// Inversely proportional to speed: LevelSpeed 1.1 gives 2.0 and 2.2 gives 1.0; a zero
		// speed gives infinity under float division.
		get { return 2.2f / LevelSpeed; }
	}
}

public class ImportManager : MonoBehaviour
{
	public string FilesAddress;
	/// <summary>
	/// Reused by every LoadLevel call and returned by ImportData, so a later load overwrites what
	/// earlier callers received.
	/// </summary>
	public LevelDetails _myLevel;
	/// <summary>
	/// Kept apart from _myLevel so counting the points of one level leaves the currently loaded
	/// level untouched.
	/// </summary>
	public LevelDetails _myLevelCounter;
	public LevelDetails BackUp;
	/// <summary>
	/// A single slot: starting a second load before the first finishes replaces it, and both
	/// coroutines then report to the newest callback.
	/// </summary>
	private Action<LevelDetails> FinishMethod;
	private Action<int> CountFinishMethod;
    private static ImportManager _reference = null;

    public static ImportManager Instance
    {
        get
        {
            return _reference;
        }
    }

    void Awake()
    {
        _reference = this;
    }

	// Use this for initialization
	void Start ()
	{
        FilesAddress = Application.dataPath;
	}

	/// <summary>
	/// The callback is stored after StartCoroutine and is still in place when needed, because the
	/// coroutine yields before it reads FinishMethod and resumes no earlier than the next frame.
	/// </summary>
	public void LoadLevel(string levelName, Action<LevelDetails> LoadMethod)
	{
		StartCoroutine(ReadFile(levelName));
		FinishMethod = LoadMethod;
	}

	public LevelDetails ImportData()
	{
		return _myLevel;
	}

	IEnumerator ReadFile(string levelName)
	{
		TextAsset levelFile = Resources.Load(levelName, typeof(TextAsset)) as TextAsset;
		// Yielding a plain object makes the coroutine resume on the next frame; the asset itself
		// was already loaded synchronously above.
		yield return levelFile;
		// An empty text reports null to the callback instead of a level.
		if (!string.IsNullOrEmpty(levelFile.text))
		{
			_myLevel.Name = levelName;
			_myLevel.Line1PointTime.Clear();
			_myLevel.Line2PointTime.Clear();
			_myLevel.Line3PointTime.Clear();
			// This leading 0 is what the PointsNumber properties subtract back out.
			_myLevel.Line1PointTime.Add(0);
			_myLevel.Line2PointTime.Add(0);
			_myLevel.Line3PointTime.Add(0);
			StringReader sr = new StringReader(levelFile.text);
			string line;
			while (true)
			{
				line = sr.ReadLine();
				if (line.StartsWith("*"))
				{
					break;
				}
				// Parsed with the invariant culture so a '.' decimal separator works whatever the
				// device locale is.
				_myLevel.Line1PointTime.Add(float.Parse(line, CultureInfo.InvariantCulture));
			}
			while (true)
			{
				line = sr.ReadLine();
				if (line.StartsWith("*"))
				{
					break;
				}
				_myLevel.Line2PointTime.Add(float.Parse(line, CultureInfo.InvariantCulture));
			}
			while (true)
			{
				line = sr.ReadLine();
				if (line.StartsWith("*"))
				{
					break;
				}
				_myLevel.Line3PointTime.Add(float.Parse(line, CultureInfo.InvariantCulture));
			}
			// Every number in the speed section overwrites LevelSpeed, so the last one before the
			// "*" line wins.
			while (true)
			{
				line = sr.ReadLine();
				if (line.StartsWith("*"))
				{
					break;
				}
				float speed = float.Parse(line, CultureInfo.InvariantCulture);
				_myLevel.LevelSpeed = speed;
			}
			sr.Close();
			if (FinishMethod != null)
			{
				FinishMethod(_myLevel);
			}
		}
		else
		{
			if (FinishMethod != null)
			{
				FinishMethod(null);
			}
		}
	}

	public void CounterPoints(string levelName, Action<int> CountMethod)
	{
		StartCoroutine(ReadFileForCounter(levelName));
		CountFinishMethod = CountMethod;
	}

	IEnumerator ReadFileForCounter(string levelName)
	{
		TextAsset levelFile = Resources.Load(levelName, typeof(TextAsset)) as TextAsset;
		yield return levelFile;
		
		if (!string.IsNullOrEmpty(levelFile.text))
		{
			_myLevelCounter.Name = levelName;
			_myLevelCounter.Line1PointTime.Clear();
			_myLevelCounter.Line2PointTime.Clear();
			_myLevelCounter.Line3PointTime.Clear();
			_myLevelCounter.Line1PointTime.Add(0);
			_myLevelCounter.Line2PointTime.Add(0);
			_myLevelCounter.Line3PointTime.Add(0);
			StringReader sr = new StringReader(levelFile.text);
            Debug.Log(sr);
			string line;
			while (true)
			{
				line = sr.ReadLine();
				if (line.StartsWith("*"))
				{
					break;
				}
				_myLevelCounter.Line1PointTime.Add(float.Parse(line, CultureInfo.InvariantCulture));
			}
			while (true)
			{
				line = sr.ReadLine();
				if (line.StartsWith("*"))
				{
					break;
				}
				_myLevelCounter.Line2PointTime.Add(float.Parse(line, CultureInfo.InvariantCulture));
			}
			while (true)
			{
				line = sr.ReadLine();
				if (line.StartsWith("*"))
				{
					break;
				}
				_myLevelCounter.Line3PointTime.Add(float.Parse(line, CultureInfo.InvariantCulture));
			}
			while (true)
			{
				line = sr.ReadLine();
				if (line.StartsWith("*"))
				{
					break;
				}
				float speed = float.Parse(line, CultureInfo.InvariantCulture);
				_myLevelCounter.LevelSpeed = speed;
			}
			sr.Close();
			// Total of the three lines' parsed points, e.g. 4 + 3 + 5 = 12; an empty asset reports
			// 0 instead.
			int pointsCount = _myLevelCounter.Line1PointsNumber + _myLevelCounter.Line2PointsNumber + _myLevelCounter.Line3PointsNumber;
			if (CountFinishMethod != null)
			{
				CountFinishMethod(pointsCount);
			}
		}
		else
		{
			if (CountFinishMethod != null)
			{
				CountFinishMethod(0);
			}
		}
	}
}
