/*
 * Plays a level's three layered audio sources (santoor, other instruments, vocalist) and drives
 * the vocalist's singing animation from them. ImportMusic picks the clips and speaking windows for
 * the current level and concert track. PlayMusic, PauseMusic and StopMusic start and stop all
 * three sources from the shared resume time MusicTimePlay. While playing, Update advances
 * MusicTime, switches between scripted speaking windows and a spectrum-driven mouth, and sets the
 * Vocalist animator's Singing integer. Separate helpers play one-shot clips for mistakes,
 * encouragement, thanks and a repeat cue. For vocal levels CharactersManager.Init has to run
 * first, because Update uses its Vocalist and VocalistDahan fields.
 */
using UnityEngine;
using System.Collections;

public class AuidoManager : MonoBehaviour {

	public AudioSource CurrentSantoorMusicPlayed;
	public AudioSource CurrentOtherMusicPlayed;
	public AudioSource CurrentVoclistPlayed;

	public AudioSource[] MistakeAudio;

	/// <summary>
	/// Index of the mistake clip played last; PlayMistake rerolls so it does not repeat.
	/// </summary>
	public int LastRandomMistake;

	/// <summary>
	/// Seconds the santoor source stays silent after MuteMusicOneMoment.
	/// </summary>
	public float MuteTime;

	/// <summary>
	/// Resume point in seconds shared by all three sources: PauseMusic saves the santoor position
	/// here, StopMusic and ImportMusic zero it, and PlayMusic seeks to it.
	/// </summary>
	public float MusicTimePlay;
	
	private int MatchMode;

	private bool _play;

	private static AuidoManager _refrence = null;

	public static AuidoManager Instance
	{
		get
		{
			return _refrence;
		}
	}

	/// <summary>
	/// Buffer for 256 spectrum bins of the vocalist source, refilled on each frame outside a
	/// speaking window.
	/// </summary>
	private float[] spectrum = new float[256];

	/// <summary>
	/// Peak spectrum value of the last sample, rounded to two decimals; above zero counts as
	/// audible.
	/// </summary>
	public float a;

	/// <summary>
	/// Set when a pose is drawn on an audible frame, so later audible frames do not draw again;
	/// WaitForBackToIdlePos clears it.
	/// </summary>
	public bool SetRandomPos;

	/// <summary>
	/// Random pick in 1..5; Update maps 2 and 3 to themselves and every other value to 1, storing
	/// the result in SetedPosInt.
	/// </summary>
	public int RandomPos;

	public int SetedPosInt;

	public float WaitToIdleVocalistTime;


	/// <summary>
	/// Copy of the current track's speaking windows, indexed by SpeckingCounter, which is -1 when
	/// the level has none.
	/// </summary>
	public LevelManager.VocalSpeacking[] SpeackingTime;

	public int SpeckingCounter;

	/// <summary>
	/// Vocalist playback clock, advanced by frame time in Update and compared against the speaking
	/// windows.
	/// </summary>
	public float MusicTime;

	public bool Speaking;

	public AudioSource[] Encours;

	private int _lastEncourNumber;

	public AudioSource[] VocalistThanks;

	private int _lastVocalistThank;

	public bool VocalistAreThanking;

	public AudioSource DobareDobareAudio;

	private bool _checkSyncBool;

	private Coroutine _backToIdle;

	public Animator SyncAnimator;
	
	void Awake()
	{
		_refrence = this;
	}
	// Use this for initialization
	void Start () {
	
		ImportMusic ();
	}
	
	// Update is called once per frame
	void Update () {

		if (!_checkSyncBool) 
		{
			_checkSyncBool = true;	
		}
		// Example: RandomPos 4 or 5 falls to the default and gives pose 1, so pose 1 comes up
		// three times as often as 2 or 3.
		switch (RandomPos) {
		case 2:
			{
				SetedPosInt = 2;
				break;
			}
		case 3:
			{
				SetedPosInt = 3;
				break;
			}
		default:
			{
				SetedPosInt = 1;
				break;
				
			}
		}
		// Only levels with vocalist audio animate the singer.
		if (LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].VocalistAudio.Length > 0) 
		{
			if(_play)
			{
				MusicTime += Time.deltaTime;
				// Windows are used in order: Speaking turns on once MusicTime passes Start, turns
				// off after End, and the counter then moves on; at the last window the counter
				// stays, so Speaking ends false after its End.
				if (SpeckingCounter != -1) 
				{
					if (MusicTime > SpeackingTime [SpeckingCounter].Start) 
					{
						Speaking = true;
					}

					if (MusicTime > SpeackingTime [SpeckingCounter].End) 
					{
						Speaking = false;
						if (SpeckingCounter < SpeackingTime.Length - 1) 
						{
							SpeckingCounter++;
						}

					}

				}
				else
				{
					Speaking = false;		
				}
				if(!Speaking)
				{
					// Outside a speaking window the mouth follows the real vocal signal: channel 0
					// spectrum, then its peak bin, then rounding.
					CurrentVoclistPlayed.GetSpectrumData (spectrum, 0, FFTWindow.Rectangular);
					a = convert (Miangin(spectrum));
					
					// Example: a peak of 0.004 rounds to 0 and counts as silence, while 0.006
					// rounds to 0.01 and opens the mouth.
					if (a > 0) {
						if (!SetRandomPos) {
							RandomPos = UnityEngine.Random.Range (1, 6);
							SetRandomPos = true;
						}
						CharactersManager.Instance.VocalistDahan.SetActive (true);
						// Cancels a pending return to idle so that audible sound keeps the singing
						// pose.
						if (_backToIdle != null) StopCoroutine (_backToIdle);
						CharactersManager.Instance.Vocalist.SetInteger ("Singing", SetedPosInt);
					} else {
						RandomPos = UnityEngine.Random.Range (1, 6);
						CharactersManager.Instance.VocalistDahan.SetActive (false);
						// Each silent frame draws a new RandomPos and starts a coroutine that sets
						// the idle pose after WaitToIdleVocalistTime, unless sound resumes first.
						_backToIdle = StartCoroutine (WaitForBackToIdlePos (WaitToIdleVocalistTime));
					}
				}
				else
				{
					// Inside a scripted speaking window pose 4 is forced, whatever the audio.
					CharactersManager.Instance.VocalistDahan.SetActive (true);
					if (_backToIdle != null) StopCoroutine (_backToIdle);
					CharactersManager.Instance.Vocalist.SetInteger ("Singing", 4);
					
				}
			}
			else
			{
				// When stopped, the idle pose 0 is set unless a thank-you clip is running, which
				// the block below animates.
				if(!VocalistAreThanking)
				{
					CharactersManager.Instance.Vocalist.SetInteger ("Singing", 0);
				}
			}

		}

		// Thank-you clips are tracked by polling isPlaying; the flag clears itself once the clip
		// ends.
		if (VocalistAreThanking) {
			if (VocalistThanks[_lastVocalistThank].isPlaying) {
				CharactersManager.Instance.VocalistDahan.SetActive (true);
				if (_backToIdle != null) StopCoroutine (_backToIdle);
				CharactersManager.Instance.Vocalist.SetInteger ("Singing", 4);
			}
			else
			{
				VocalistAreThanking = false;
			}
		}
	}

	/// <summary>
	/// Returns the singer to idle and lets a new pose be drawn.
	/// </summary>
	IEnumerator WaitForBackToIdlePos(float s)
	{
		yield return new WaitForSeconds (s);
		SetRandomPos = false;
		CharactersManager.Instance.Vocalist.SetInteger ("Singing", 0);
	}

	/// <summary>
	/// After s seconds, if the game clock and MusicTimePlay differ by more than one second, both
	/// clocks take the game time and the sources are moved to it.
	/// </summary>
	IEnumerator CheckSync(float s)
	{
		yield return new WaitForSeconds (s);
		if (Mathf.Abs (GameScene.Instance.ElapsedTime - MusicTimePlay) > 1) {
			MusicTimePlay = GameScene.Instance.ElapsedTime;
			MusicTime = MusicTimePlay;
			ResyncMusics ();
		}

		_checkSyncBool = false;
	}

	public void ResyncMusics()
	{
		// The vocalist seeks to MusicTime and the other two sources to MusicTimePlay.
		CurrentSantoorMusicPlayed.time = MusicTimePlay;
		CurrentOtherMusicPlayed.time = MusicTimePlay;
		CurrentVoclistPlayed.time = MusicTime;
	}
	
	/// <summary>
	/// Rounds to two decimal places: 0.126 becomes 12.6, which rounds to 13, giving 0.13.
	/// </summary>
	public float convert(float c)
	{
		float temp = c;
		temp = temp * 100;
		return Mathf.Round(temp) / 100;
	}
	
	/// <summary>
	/// Returns the largest element, starting from 0, so an empty array or all-negative values give
	/// 0.
	/// </summary>
	public float Miangin(float[] m)
	{
		float max = 0;
		
		for(int i = 0 ; i < m.Length ; i++)
		{ 
			if(max < m[i])
			{
				max = m[i];
			}
		}
		return max;
	}

	public void ImportMusic()
	{
		// Does nothing when the concert track number is not below the number of level names.
		if (GameScene.Instance.CurrentConcertMusicNumber < LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].LevelName.Length) 
		{

				// Outside concert mode the level's first track is always used.
				if (MainManager.Instance.Concert) {
					MatchMode = GameScene.Instance.CurrentConcertMusicNumber;
				} else {
					MatchMode = 0;
				}
				if (LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].SantoorAudio [MatchMode] != null) {
					CurrentSantoorMusicPlayed.clip = LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].SantoorAudio [MatchMode];
				} else {
					CurrentSantoorMusicPlayed.clip = null;
				}
				// With an empty GangAudio array the other-instruments clip is left as it was.
				if(LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].GangAudio.Length > 0)
				{
						if (LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].GangAudio [MatchMode] != null) {
							CurrentOtherMusicPlayed.clip = LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].GangAudio [MatchMode];
						} else {
							CurrentOtherMusicPlayed.clip = null;
						}
				}

				if (LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].VocalistAudio.Length > 0) 
				{
						CurrentVoclistPlayed.clip = LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].VocalistAudio [MatchMode];
				}
				else
				{
					CurrentVoclistPlayed.clip = null;
				}

				if (LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].MySpeackingTime.Length > 0) 
				{
						// Copies the selected track's window entries into a new array of the same
						// length.
						SpeackingTime = new LevelManager.VocalSpeacking[LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].MySpeackingTime [MatchMode].MyVocal.Length];
						for (int i = 0; i < LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].MySpeackingTime [MatchMode].MyVocal.Length; i++) {

							SpeackingTime [i] = LevelManager.Instance.levels [MainManager.Instance.LevelNumber - 1].MySpeackingTime [MatchMode].MyVocal [i];

						}

						SpeckingCounter = 0;
				}
				else
				{
					// -1 tells Update there are no speaking windows.
					SpeckingCounter = -1;
				}
					// Both clocks restart at zero for the new track.
					MusicTimePlay = 0;
					MusicTime = 0;

		} 
	}

	public void PlayMusic()
	{
		_play = true;
		// All three sources seek to the shared resume point before playing so they start together;
		// sources without a clip are skipped.
		CurrentSantoorMusicPlayed.time = MusicTimePlay;
		CurrentOtherMusicPlayed.time = MusicTimePlay;
		CurrentVoclistPlayed.time = MusicTimePlay;

		CharactersManager.Instance.ChangeAnimationState (AnimationState.Play);
		if(CurrentSantoorMusicPlayed.clip != null)
		{
			CurrentSantoorMusicPlayed.Play ();
		}

		if(CurrentOtherMusicPlayed.clip != null)
		{
			CurrentOtherMusicPlayed.Play ();
		}
		if (CurrentVoclistPlayed.clip != null) {
			CurrentVoclistPlayed.Play ();
		}
	}

	public void PauseMusic()
	{
		_play = false;
		// Stop rewinds the sources, so the santoor position is saved first and PlayMusic resumes
		// from it.
		MusicTimePlay = CurrentSantoorMusicPlayed.time;
		CharactersManager.Instance.ChangeAnimationState (AnimationState.Pause);
		CurrentSantoorMusicPlayed.Stop ();
		CurrentOtherMusicPlayed.Stop ();
		CurrentVoclistPlayed.Stop ();
	}


	public void StopMusic()
	{
		_play = false;
		// Unlike PauseMusic, this resets the resume point, so the next PlayMusic starts from the
		// beginning.
		MusicTimePlay = 0;
		CharactersManager.Instance.ChangeAnimationState (AnimationState.Pause);
		CurrentSantoorMusicPlayed.Stop ();
		CurrentOtherMusicPlayed.Stop ();
		CurrentVoclistPlayed.Stop ();
	}

	public void PlayMistake()
	{
		int RandomNumber = LastRandomMistake;

		// Example: with three clips and last index 1, draws repeat until 0 or 2 comes up; with one
		// or no clips no draw happens and LastRandomMistake is used again.
		while(RandomNumber == LastRandomMistake && MistakeAudio.Length > 1)
		{
			 RandomNumber = Random.Range(0,MistakeAudio.Length);
		}

		LastRandomMistake = RandomNumber;
		MistakeAudio [RandomNumber].Play ();

		Debug.Log (RandomNumber);
	}
	
	public void MuteMusicOneMoment()
	{
		// Volume returns to 1 after MuteTime, not to its earlier value.
		CurrentSantoorMusicPlayed.volume = 0f;
		StartCoroutine(WaitForDeMute(MuteTime));
	}

	IEnumerator WaitForDeMute(float s)
	{
		yield return new WaitForSeconds(s);
		CurrentSantoorMusicPlayed.volume = 1;
	}

	public void PlayEncour()
	{
		// Encouragement picks are fully random and may repeat.
		int encourIndex = Random.Range(0,Encours.Length);

		Encours[encourIndex].Play();

	}

	public void PlayVocalistThank()
	{
		int thankIndex = Random.Range (0, VocalistThanks.Length);
		// Same no-repeat rule as PlayMistake, but starting from a random draw; setting
		// VocalistAreThanking hands the animation to Update.
		while (thankIndex == _lastVocalistThank && VocalistThanks.Length > 1) {
			 thankIndex = Random.Range (0, VocalistThanks.Length);	
		}

		_lastVocalistThank = thankIndex;
		VocalistThanks [thankIndex].Play ();
		VocalistAreThanking = true;
	}

	public void PlayAgainAgainAudio()
	{
			DobareDobareAudio.Play ();
	}
	public void StopAgainAgainAudio()
	{
		DobareDobareAudio.Stop ();
	}

}
