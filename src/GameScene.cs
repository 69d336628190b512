/*
 * Runs one play session of a three-lane rhythm level. It loads the level's note times through
 * ImportManager, and on each GamePlay frame it spawns pooled points whose times fall between the
 * music clip's previous and current playback position. The public GoodMove and Mistake methods
 * adjust the shared counters that hearts, the progress bar, stars, gems and awards all read. One
 * GameStates value drives both the panel layout, set in ChangeGameStates, and the per-frame work
 * in Update; one-shot bool flags raised on each state change let the first frame of a state run
 * its setup once. When the clip stops, the ending is resolved as a normal, tutorial, event or
 * concert finish. Concerts chain several files, with the first half of FileName as the easy set
 * and the second half as the hard set, through NextMusicConcert and GoToNew.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GameScene : MonoBehaviour
{
    /// <summary>
    /// Static slot behind Instance; Awake stores the most recently awakened GameScene, and Instance
    /// returns null before any Awake has run.
    /// </summary>
    private static GameScene _refrence = null;
    public static GameScene Instance
    {
        get
        {
            return GameScene._refrence;
        }
    }
    /// <summary>
    /// Drives both the panel layout set by ChangeGameStates and which branch Update runs each
    /// frame.
    /// </summary>
    public GameStates CurrentGameState;
    public GamePlayStates CurrentGamePlayStates;
    public PauseStates CurrentPauseStates;
    public ConcertLevel CurrentConcertLevel;
    /// <summary>
    /// Index into the current level's FileName array; the first file is index 0 and
    /// NextMusicConcert advances it by one per song.
    /// </summary>
    public int CurrentConcertMusicNumber = 0;
    /// <summary>
    /// Count of files in FileName; concerts treat indices below ConcertMaxMusics / 2 as the easy
    /// set and the rest as the hard set, so with 6 files the easy songs are 0 to 2 and the hard
    /// ones 3 to 5.
    /// </summary>
    public int ConcertMaxMusics;
    public LevelDetails CurrentLevel;
    public bool LevelIsLoaded;
    public PointPool[] MyPointPool;
    public TouchDetecter[] MyTouchDetecters;
    public StarBarScript MyStarManager;
    public string LoadedLevelName;
    public Transform StartDetectLine;
    public Transform EndDetectLine;
    public Slider MistakeSlider;
    public GameObject Numbers;
    public int CurrentMistake;
    /// <summary>
    /// Misses in this match; a value of 0 when the music ends earns the crown.
    /// </summary>
    public int MatchMistake;
    public int MatchNumber;
    public int WrongTouchYeksare;
    public int MaxHeart = 0;
    /// <summary>
    /// Remaining hearts; Mistake never takes it below 1, and award points grant a heart only while
    /// it is under 6.
    /// </summary>
    public int HeartValue = 6;
    /// <summary>
    /// Next index to spawn in each lane's time list; they start at 1 because index 0 of every list
    /// is skipped, which is also why SetNotsCount subtracts 3.
    /// </summary>
    public int LineOneCounter = 1;
    public int LineTwoCounter = 1;
    public int LineThreeCounter = 1;
    /// <summary>
    /// Denominator of every percentage in DarsadMoveNav and DarsadMoveAzAll, so it must be above
    /// zero before a good move is scored.
    /// </summary>
    public int MatchNotesCount;
    /// <summary>
    /// Counts points spawned so far; the Debuger strings below collect spawned indices per lane as
    /// comma-separated text, and [Multiline] makes them multi-line fields in the Inspector.
    /// </summary>
    public int PointGenerate;
    public int TouchClicked;
    [Multiline]
    public string Debuger1;
    [Multiline]
    public string Debuger2;
    [Multiline]
    public string Debuger3;
    /// <summary>
    /// GoodMovesCounter totals hits for the match and feeds the bar and percentages;
    /// GoodMovesYesare is a streak that Mistake clears and that drops back to 0 whenever it reaches
    /// GoodMoveMax and an award lane is picked.
    /// </summary>
    public int GoodMovesCounter;
    public int GoodMovesYesare;
    public int GoodMoveMax;
    /// <summary>
    /// Latch set by AwardSetLine; once true, later calls do not choose a new award type.
    /// </summary>
    public bool GiveGoodMoveAward;
    public int CurrentLineAward;
    public AwardType CurrentAward;
    public RectTransform MoveBarSpriteTransform;
    public GameObject[] HealthBars;
    public GameObject HeartGift;
    public Animator HeartGiftAnimator;
    public GameObject CoinGift;
    public int CoinGiftNumber = 0;
    public GameObject StartPanel;
    public GameObject GamePlayPanel;
    public GameObject GameOverPanel;
    public GameObject PayCoinDialog;
    public GameObject ShowTapsellDialog;
    public GameObject PauseMenu;
    public GameObject WinPagePanel;
    public GameObject PlayHardPanel;
    public GameObject ConcertWinPanel;
    public GameObject LoadingPage;
    public GameObject EventMatchWinPanel;
    public GameObject LearnPage;
    public bool CanSeeVideoAds;
    public int NumberOfGameOver;
    public int TakedStar;
    public int TakedCoin;
    public bool TakedCrown = false;

    public float StartTimeGame;
    /// <summary>
    /// Playback time of the music clip this frame and the previous frame; the spawn loops in Update
    /// emit every note whose time lies between the two.
    /// </summary>
    public float ElapsedTime;
    public float lastElapsed;
    /// <summary>
    /// Seconds GoToNew waits before each later concert song, except the first song of the hard set,
    /// which starts at once.
    /// </summary>
    public int WaitTimeToNextMusicConcert;
    bool _updatedLevel;
    int _maxNumberMistake;
    GameObject CurrentDialog;
    public Camera[] ArrCam;
    /// <summary>
    /// One-shot flags: ChangeGameStates raises them and the matching Update branch clears them
    /// after running its first-frame setup.
    /// </summary>
    bool _startUpdate;
    bool _gamePlayUpdate;
    bool _gameOverUpdate;
    bool _pauseUpdate;
    bool _ConcertWinUpdate;
    bool _normalWinUpdate;
    /// <summary>
    /// Latches that stop the save calls at the end of a normal match or the final concert song from
    /// running more than once.
    /// </summary>
    bool _saveData;
    bool _saveDataConcert;
    bool _oneMmomentStopUpdate;
    bool _eventMatchWinBool;
    public SpriteRenderer PardeSprite;
    public SpriteRenderer[] Goldon;
    bool _fristCreatDont;
    /// <summary>
    /// Armed when gameplay music starts and cleared when its end is handled, so the end-of-music
    /// block in Update runs once per song.
    /// </summary>
    public bool CanStopMusic = false;
    public Text HeartValueText;
    int _numberOfClick;

    #region ChangeState
    /// <summary>
    /// Sets CurrentGameState, shows only the panels that belong to it, and raises the one-shot flag
    /// Update consumes for Start, GamePlay, Pause, GameOver, Win, ConcertPauseWin and
    /// EventMatchWin. MainManager.Instance.InGame is true only for GamePlay. A state without a
    /// case, such as OneMomentStop, changes InGame but leaves CurrentGameState and the panels as
    /// they were.
    /// </summary>
    public void ChangeGameStates(GameStates state)
    {
        if (state == GameStates.GamePlay)
        {
            MainManager.Instance.InGame = true;
        }
        else
        {
            MainManager.Instance.InGame = false;
        }
        switch (state)
        {
            case GameStates.Start:
                CurrentGameState = GameStates.Start;
                LearnPage.SetActive(false);
                StartPanel.SetActive(true);
                GamePlayPanel.SetActive(false);
                GameOverPanel.SetActive(false);
                WinPagePanel.SetActive(false);
                ConcertWinPanel.SetActive(false);
                PlayHardPanel.SetActive(false);
                _startUpdate = true;
                EventMatchWinPanel.SetActive(false);
                break;
            case GameStates.GamePlay:
                // Restores normal time in case a pause or the learn page had frozen it at 0.
                Time.timeScale = 1;
                CurrentGameState = GameStates.GamePlay;
                LearnPage.SetActive(false);
                StartPanel.SetActive(false);
                GamePlayPanel.SetActive(true);
                GameOverPanel.SetActive(false);
                WinPagePanel.SetActive(false);
                ConcertWinPanel.SetActive(false);
                PlayHardPanel.SetActive(false);
                _gamePlayUpdate = true;
                EventMatchWinPanel.SetActive(false);
                break;
            case GameStates.Pause:
                CurrentGameState = GameStates.Pause;
                LearnPage.SetActive(false);
                StartPanel.SetActive(false);
                GamePlayPanel.SetActive(false);
                GameOverPanel.SetActive(false);
                WinPagePanel.SetActive(false);
                ConcertWinPanel.SetActive(false);
                PlayHardPanel.SetActive(false);
                _pauseUpdate = true;
                EventMatchWinPanel.SetActive(false);
                break;
            case GameStates.GameOver:
                CurrentGameState = GameStates.GameOver;
                LearnPage.SetActive(false);
                StartPanel.SetActive(false);
                GamePlayPanel.SetActive(false);
                GameOverPanel.SetActive(true);
                WinPagePanel.SetActive(false);
                ConcertWinPanel.SetActive(false);
                PlayHardPanel.SetActive(false);
                _gameOverUpdate = true;
                EventMatchWinPanel.SetActive(false);
                break;
            // Load hides every panel but raises no flag; Update keeps the time scale at 1 while in
            // it, so pending WaitForSeconds coroutines finish.
            case GameStates.Load:
                CurrentGameState = GameStates.Load;
                LearnPage.SetActive(false);
                StartPanel.SetActive(false);
                GamePlayPanel.SetActive(false);
                WinPagePanel.SetActive(false);
                ConcertWinPanel.SetActive(false);
                GameOverPanel.SetActive(false);
                PlayHardPanel.SetActive(false);
                EventMatchWinPanel.SetActive(false);
                break;
            case GameStates.Win:
                CurrentGameState = GameStates.Win;
                LearnPage.SetActive(false);
                StartPanel.SetActive(false);
                GamePlayPanel.SetActive(false);
                WinPagePanel.SetActive(true);
                ConcertWinPanel.SetActive(false);
                GameOverPanel.SetActive(false);
                PlayHardPanel.SetActive(false);
                _normalWinUpdate = true;
                EventMatchWinPanel.SetActive(false);
                break;
            // The concert cases and EventMatchWin do not touch GamePlayPanel, so it keeps whatever
            // visibility it had.
            case GameStates.ConcertWin:
                CurrentGameState = GameStates.ConcertWin;
                LearnPage.SetActive(false);
                ConcertWinPanel.SetActive(true);
                PlayHardPanel.SetActive(false);
                StartPanel.SetActive(false);
                GameOverPanel.SetActive(false);
                WinPagePanel.SetActive(false);
                EventMatchWinPanel.SetActive(false);
                break;
            case GameStates.ConcertPauseWin:
                CurrentGameState = GameStates.ConcertPauseWin;
                LearnPage.SetActive(false);
                ConcertWinPanel.SetActive(false);
                PlayHardPanel.SetActive(false);
                StartPanel.SetActive(false);
                WinPagePanel.SetActive(false);
                GameOverPanel.SetActive(false);
                _ConcertWinUpdate = true;
                EventMatchWinPanel.SetActive(false);
                break;
            case GameStates.ConcertWantPlayHard:
                CurrentGameState = GameStates.ConcertWantPlayHard;
                LearnPage.SetActive(false);
                ConcertWinPanel.SetActive(false);
                PlayHardPanel.SetActive(true);
                StartPanel.SetActive(false);
                WinPagePanel.SetActive(false);
                GameOverPanel.SetActive(false);
                EventMatchWinPanel.SetActive(false);
                break;
            case GameStates.EventMatchWin:
                CurrentGameState = GameStates.EventMatchWin;
                ConcertWinPanel.SetActive(false);
                PlayHardPanel.SetActive(false);
                StartPanel.SetActive(false);
                WinPagePanel.SetActive(false);
                GameOverPanel.SetActive(false);
                LearnPage.SetActive(false);
                _eventMatchWinBool = true;
                EventMatchWinPanel.SetActive(true);
                break;
            // Shows the learn page over a visible GamePlayPanel; time and music are stopped by
            // ShowLearning, not here.
            case GameStates.LearnPage:
                CurrentGameState = GameStates.LearnPage;
                ConcertWinPanel.SetActive(false);
                GamePlayPanel.SetActive(true);
                PlayHardPanel.SetActive(false);
                StartPanel.SetActive(false);
                WinPagePanel.SetActive(false);
                GameOverPanel.SetActive(false);
                LearnPage.SetActive(true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Only Normal is handled; any other value leaves CurrentGamePlayStates unchanged.
    /// </summary>
    public void ChangeGamePlayStates(GamePlayStates state)
    {
        switch (state)
        {
            case GamePlayStates.Normal:
                CurrentGamePlayStates = GamePlayStates.Normal;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Records the pause reason and opens its dialog through ShowDialog. Callers pass one of the
    /// three handled values; for any other, CurrentPauseStates stays as it was and ShowDialog works
    /// on whatever CurrentDialog already holds.
    /// </summary>
    public void ChangePauseStates(PauseStates state)
    {
        switch (state)
        {
            case PauseStates.MenuPause:
                CurrentPauseStates = PauseStates.MenuPause;
                break;
            case PauseStates.PayCoin:
                CurrentPauseStates = PauseStates.PayCoin;
                break;
            case PauseStates.ShowTapsell:
                CurrentPauseStates = PauseStates.ShowTapsell;
                break;
            default:
                break;
        }
        ShowDialog();
    }
    #endregion
    #region BaseMethods
    /// <summary>
    /// Registers the singleton in Awake, ahead of Start, so other objects can use Instance from
    /// their own Start.
    /// </summary>
    private void Awake()
    {
        GameScene._refrence = this;
    }
    /// <summary>
    /// Dresses the stage from the current salon, loads the first file of the selected level, and
    /// enters the Start state. LevelNumber is 1-based, hence the - 1. The level data arrives in the
    /// LoadLevel callback, and LevelIsLoaded marks when CurrentLevel, pool speeds, note count and
    /// bar are ready.
    /// </summary>
    private void Start()
    {
        NumberOfGameOver = 0;
        _saveDataConcert = false;
        _saveData = false;
        PardeSprite.sprite = MainManager.Instance.CurrentSalon.Parde;
        // With no Goldon sprite, the first renderer is emptied and its color set to transparent
        // black.
        if (MainManager.Instance.CurrentSalon.Goldon != null)
        {
            Goldon[0].sprite = MainManager.Instance.CurrentSalon.Goldon;
        }
        if (MainManager.Instance.CurrentSalon.Goldon == null)
        {
            Goldon[0].sprite = null;
            Goldon[0].color = new Color(0f, 0f, 0f, 0f);
        }
        LoadingPage.SetActive(false);
        // Every file counts here, so a normal level with one file gets 1 and a concert gets its
        // easy and hard songs together.
        ConcertMaxMusics = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FileName.Length;
        MatchNumber = 0;
        CurrentMistake = 9;
        // Loads the file at CurrentConcertMusicNumber (0 here). The callback may run later, so
        // code after this call must not assume CurrentLevel is set. A null result leaves
        // everything unloaded.
        ImportManager.Instance.LoadLevel(LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FileName[CurrentConcertMusicNumber], (loadedLevel) =>
        {
            if (loadedLevel != null)
            {
                CurrentLevel = ImportManager.Instance.ImportData();
                LevelIsLoaded = true;
                // Shifts every lane time from index 1 on earlier by DelayedTime; index 0 is left
                // as is because spawning never reads it. For example, a note at 12.5 s with
                // DelayedTime 2 becomes 10.5 s, so its point is created 2 s earlier in the music.
                for (int i = 1; i < CurrentLevel.Line1PointTime.Count; i++)
                {
                    CurrentLevel.Line1PointTime[i] = CurrentLevel.Line1PointTime[i] - CurrentLevel.DelayedTime;
                }
                for (int i = 1; i < CurrentLevel.Line2PointTime.Count; i++)
                {
                    CurrentLevel.Line2PointTime[i] = CurrentLevel.Line2PointTime[i] - CurrentLevel.DelayedTime;
                }
                for (int i = 1; i < CurrentLevel.Line3PointTime.Count; i++)
                {
                    CurrentLevel.Line3PointTime[i] = CurrentLevel.Line3PointTime[i] - CurrentLevel.DelayedTime;
                }
                // Pool i serves lane i + 1, matching PointCreator's MyPointPool[Line - 1].
                for (int i = 0; i < MyPointPool.Length; i++)
                {
                    MyPointPool[i].SetPointSpeed(CurrentLevel.LevelSpeed, i + 1);
                }
                // SetNotsCount must run before any GoodMove, since the percentage methods divide
                // by MatchNotesCount.
                SetNotsCount();
                AddHeart(3);
                // A width of 35 is what DarsadMoveNav returns for zero good moves, so the bar
                // starts empty.
                MoveBarSpriteTransform.sizeDelta = new Vector2(35, MoveBarSpriteTransform.sizeDelta.y);
            }
            else
            {
            }
        });
        // Routes input through this scene's cameras and enables only the General UI group.
        InputManager.InputCamerasArr = ArrCam;
        InputManager.SetActiveUIGroups(new UiGroups[1] { UiGroups.General });
        _updatedLevel = false;
        StartTimeGame = Time.time;
        ChangeGameStates(GameStates.Start);

    }
    /// <summary>
    /// Per-frame driver keyed on CurrentGameState; the first frame of a state runs its one-shot
    /// setup, then the branch's steady work follows.
    /// </summary>
    private void Update()
    {
        switch (CurrentGameState)
        {
            case GameStates.Start:
                if (_startUpdate)
                {
                    _startUpdate = false;
                    MiniShopScript.Instance.ChangeHeaderState(HeaderState.Hide);
                    MiniShopScript.Instance.ChangeButton(ButtonState.Hide, ButtonStyle.Pause);
                    ElapsedTime = 0;
                }
                StartState();
                break;
            case GameStates.GamePlay:
                if (_gamePlayUpdate)
                {
                    MiniShopScript.Instance.ChangeHeaderState(HeaderState.Hide);
                    MiniShopScript.Instance.ChangeButton(ButtonState.Hide, ButtonStyle.Pause);
                    _gamePlayUpdate = false;
                    // Music starts here, on the first GamePlay frame after each
                    // ChangeGameStates(GamePlay).
                    AuidoManager.Instance.PlayMusic();
                    CanStopMusic = true;
                    StartCoroutine(HideCoinsBoard(2f));
                }
                GamePlayState();
                // Spawn timing follows the clip's playback position, not Time.time, so points
                // track the audio.
                lastElapsed = ElapsedTime;
                ElapsedTime = AuidoManager.Instance.CurrentSantoorMusicPlayed.time;
                // Spawns every lane-1 note whose time lies in [lastElapsed, ElapsedTime],
                // advancing the counter, and stops at the first note outside that window; this
                // relies on the times being in ascending order. For example, with lastElapsed
                // 4.00, ElapsedTime 4.02 and times 4.005, 4.018, 4.4, two points are created and
                // the loop stops at 4.4.
                while (CurrentLevel.Line1PointTime.Count > LineOneCounter)
                {
                    if (CurrentLevel.Line1PointTime[LineOneCounter] >= lastElapsed && CurrentLevel.Line1PointTime[LineOneCounter] <= ElapsedTime)
                    {
                        PointGenerate++;
                        Debuger1 += LineOneCounter + ",";
                        // When GoodMove has marked this lane, the next spawned point carries the
                        // award, and the mark is cleared so only that one point gets it.
                        if (CurrentLevel.ThisPointAward1)
                        {
                            PointCreator(1, CurrentLevel.Line1PointTime[LineOneCounter], true);
                            CurrentLevel.ThisPointAward1 = false;
                        }
                        else
                        {
                            PointCreator(1, CurrentLevel.Line1PointTime[LineOneCounter]);
                        }
                        LineOneCounter++;
                    }
                    else
                    {
                        break;
                    }
                }
                // Lane 2 follows the same rules with LineTwoCounter and ThisPointAward2.
                while (CurrentLevel.Line2PointTime.Count > LineTwoCounter)
                {
                    if (CurrentLevel.Line2PointTime[LineTwoCounter] >= lastElapsed && CurrentLevel.Line2PointTime[LineTwoCounter] <= ElapsedTime)
                    {
                        PointGenerate++;
                        Debuger2 += LineTwoCounter + ",";
                        if (CurrentLevel.ThisPointAward2)
                        {
                            PointCreator(2, CurrentLevel.Line2PointTime[LineTwoCounter], true);
                            CurrentLevel.ThisPointAward2 = false;
                        }
                        else
                        {
                            PointCreator(2, CurrentLevel.Line2PointTime[LineTwoCounter]);
                        }
                        LineTwoCounter++;
                    }
                    else
                    {
                        break;
                    }
                }
                // Lane 3 follows the same rules with LineThreeCounter and ThisPointAward3.
                while (CurrentLevel.Line3PointTime.Count > LineThreeCounter)
                {
                    if (CurrentLevel.Line3PointTime[LineThreeCounter] >= lastElapsed && CurrentLevel.Line3PointTime[LineThreeCounter] <= ElapsedTime)
                    {
                        PointGenerate++;
                        Debuger3 += LineThreeCounter + ",";
                        if (CurrentLevel.ThisPointAward3)
                        {
                            PointCreator(3, CurrentLevel.Line3PointTime[LineThreeCounter], true);
                            CurrentLevel.ThisPointAward3 = false;
                        }
                        else
                        {
                            PointCreator(3, CurrentLevel.Line3PointTime[LineThreeCounter]);
                        }
                        LineThreeCounter++;
                    }
                    else
                    {
                        break;
                    }
                }
                // Reacts once when the clip stops playing while in GamePlay; CanStopMusic is
                // cleared first so following frames skip this block.
                if (!AuidoManager.Instance.CurrentSantoorMusicPlayed.isPlaying && CanStopMusic)
                {
                    CanStopMusic = false;
                    AuidoManager.Instance.StopMusic();
                    // Normal levels end the match. Event matches go to their win panel, tutorial
                    // matches return to the menu, and other matches save and unlock before showing
                    // the win panel.
                    if (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Field == LevelField.Normal)
                    {
                        if (!MainManager.Instance.EventMatch)
                        {
                            if (!MainManager.Instance.ToturialMatch)
                            {
                                AuidoManager.Instance.PlayEncour();
                                // The crown needs a match with no misses; it is written to the
                                // level entry as well as to TakedCrown.
                                if (MatchMistake == 0)
                                {
                                    TakedCrown = true;
                                    LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Crown = true;
                                }
                                if (!_saveData)
                                {
                                    _saveData = true;
                                    MyStarManager.SaveGemData();
                                    MyStarManager.SaveStarsData();
                                }
                                LevelManager.Instance.LevelUnlocker(false);
                                // Load keeps the time scale at 1, then after 4 s WaitForShowWin
                                // switches to Win while the encore audio plays.
                                ChangeGameStates(GameStates.Load);
                                StartCoroutine(WaitForShowWin(4f));
                            }
                            else
                            {
                                MiniShopScript.Instance.ActivePauseButton();
                                MiniShopScript.Instance.ChangeButton(ButtonState.Hide, ButtonStyle.Pause);
                                // Stops coroutines and resets the point pools before leaving;
                                // GoMenuPage is set to 1 before the menu scene is loaded.
                                Instance.StopAllCoroutinesGameScene();
                                Instance.ChangeGameStates(GameStates.Load);
                                MainManager.Instance.GoMenuPage = 1;
                                SceneLoader.Instance.LoadScene(Scenes.Menu);
                                Time.timeScale = 1;
                            }
                        }
                        else
                        {
                            ChangeGameStates(GameStates.EventMatchWin);
                        }
                    }
                    else
                    {
                        // Concert levels: each song first enters ConcertPauseWin, which the
                        // branches below keep or replace. In the hard set every song but the last
                        // goes on to the next one. The last (index 5 of 6) ends the concert.
                        ChangeGameStates(GameStates.ConcertPauseWin);
                        if (CurrentConcertLevel == ConcertLevel.Easy)
                        {
                            // Easy songs continue while the index is below ConcertMaxMusics / 2 -
                            // 1. With 6 files that bound is 2, so indices 0 and 1 go on to the
                            // next easy song, and index 2 switches to the prompt for the hard set.
                            if (CurrentConcertMusicNumber < ConcertMaxMusics / 2 - 1)
                            {
                                AuidoManager.Instance.StopMusic();
                                AuidoManager.Instance.PlayEncour();
                                ChangeGameStates(GameStates.ConcertPauseWin);
                            }
                            else
                            {
                                AuidoManager.Instance.StopMusic();
                                AuidoManager.Instance.PlayEncour();
                                ChangeGameStates(GameStates.ConcertWantPlayHard);
                                AuidoManager.Instance.PlayAgainAgainAudio();
                                AuidoManager.Instance.PlayVocalistThank();
                            }
                        }
                        else if (CurrentConcertMusicNumber < ConcertMaxMusics - 1)
                        {
                            AuidoManager.Instance.StopMusic();
                            ChangeGameStates(GameStates.ConcertPauseWin);
                        }
                        else
                        {
                            // Last hard song: unlocks, saves the hard-concert gems and stars once,
                            // sets the crown for a miss-free match and shows the concert win
                            // panel.
                            AuidoManager.Instance.StopMusic();
                            LevelManager.Instance.LevelUnlocker(false);
                            if (!_saveDataConcert)
                            {
                                _saveDataConcert = true;
                                MyStarManager.SaveGemHardConcertData();
                                MyStarManager.SaveStarsConcertHardData();
                            }
                            if (MatchMistake == 0)
                            {
                                TakedCrown = true;
                                LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Crown = true;
                            }
                            ChangeGameStates(GameStates.ConcertWin);
                        }
                    }
                }

                break;
            case GameStates.Pause:
                // First frame of a pause: pauses music, shows the header, hides the pause button
                // unless the pause reason is LearnPage, and freezes time. Update keeps running at
                // time scale 0, but WaitForSeconds coroutines such as DeactivePoints wait until
                // time resumes.
                if (_pauseUpdate)
                {
                    AuidoManager.Instance.PauseMusic();
                    MiniShopScript.Instance.ChangeHeaderState(HeaderState.Show);
                    if (CurrentPauseStates != PauseStates.LearnPage)
                    {
                        MiniShopScript.Instance.ChangeButton(ButtonState.Hide, ButtonStyle.Pause);
                    }
                    _pauseUpdate = false;
                    Time.timeScale = 0;
                }
                break;
            case GameStates.GameOver:
                // The header is shown every frame here; the earned TakedCoin is credited to
                // MainManager.Coin once, on the first GameOver frame.
                MiniShopScript.Instance.ChangeHeaderState(HeaderState.Show);
                if (_gameOverUpdate)
                {
                    MiniShopScript.Instance.ChangeButton(ButtonState.Hide, ButtonStyle.Pause);
                    _gameOverUpdate = false;
                    MainManager.Instance.Coin += TakedCoin;
                }
                break;
            case GameStates.Load:
                // Forced every frame so timed coroutines such as WaitForShowWin keep advancing
                // during Load.
                Time.timeScale = 1;
                break;
            case GameStates.ConcertPauseWin:
                // Runs each frame, but ConcertBeetweenSongs acts only on the first frame after
                // ConcertPauseWin is entered.
                ConcertBeetweenSongs();
                break;
            case GameStates.Win:
                if (_normalWinUpdate)
                {
                    MiniShopScript.Instance.ChangeButton(ButtonState.Hide, ButtonStyle.Pause);
                    _normalWinUpdate = false;
                }
                break;
            case GameStates.OneMomentStop:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Waits in scaled time, then shows the normal win panel.
    /// </summary>
    IEnumerator WaitForShowWin(float s)
    {
        yield return new WaitForSeconds(s);
        ChangeGameStates(GameStates.Win);
    }
    IEnumerator HideCoinsBoard(float s)
    {
        yield return new WaitForSeconds(s);

    }
    #endregion
    #region Other
    /// <summary>
    /// Rounds to two decimals: 3.14159 becomes 314.159, rounds to 314, and divides back to 3.14.
    /// </summary>
    public float ConvertTwoNumber(float s)
    {
        return Mathf.Round(s * 100) / 100;
    }
    #endregion
    #region Concert
    /// <summary>
    /// On the first call after ConcertPauseWin is entered, plays the encore and thanks audio, then
    /// schedules NextMusicConcert 5 s later; later calls do nothing until the flag is raised again.
    /// </summary>
    public void ConcertBeetweenSongs()
    {
        if (_ConcertWinUpdate)
        {
            _ConcertWinUpdate = false;
            AuidoManager.Instance.PlayEncour();
            AuidoManager.Instance.PlayVocalistThank();
            StartCoroutine(WaitForNextMusicConcert(5));
        }
    }
    IEnumerator WaitForNextMusicConcert(float s)
    {
        yield return new WaitForSeconds(s);
        NextMusicConcert();
    }
    /// <summary>
    /// Advances to the next concert file and reloads gameplay for it. Coroutines are stopped and
    /// pools reset before the load, so no points or timers from the previous song carry over; the
    /// new song's timers are started inside the load callback. CurrentConcertMusicNumber must stay
    /// below ConcertMaxMusics, or FileName is indexed past its end.
    /// </summary>
    public void NextMusicConcert()
    {
        LoadingPage.SetActive(true);
        CurrentConcertMusicNumber++;
        _updatedLevel = false;
        AuidoManager.Instance.ImportMusic();
        StopAllCoroutinesGameScene();
        CurrentMistake = 9;
        ImportManager.Instance.LoadLevel(LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FileName[CurrentConcertMusicNumber], (loadedLevel) =>
        {
            if (loadedLevel != null)
            {
                CurrentLevel = ImportManager.Instance.ImportData();
                LevelIsLoaded = true;
                for (int i = 1; i < CurrentLevel.Line1PointTime.Count; i++)
                {
                    CurrentLevel.Line1PointTime[i] = CurrentLevel.Line1PointTime[i] - CurrentLevel.DelayedTime;
                }
                for (int i = 1; i < CurrentLevel.Line2PointTime.Count; i++)
                {
                    CurrentLevel.Line2PointTime[i] = CurrentLevel.Line2PointTime[i] - CurrentLevel.DelayedTime;
                }
                for (int i = 1; i < CurrentLevel.Line3PointTime.Count; i++)
                {
                    CurrentLevel.Line3PointTime[i] = CurrentLevel.Line3PointTime[i] - CurrentLevel.DelayedTime;
                }
                for (int i = 0; i < MyPointPool.Length; i++)
                {
                    MyPointPool[i].SetPointSpeed(CurrentLevel.LevelSpeed, i + 1);
                }
                // The first song of the hard set (index ConcertMaxMusics / 2, e.g. 3 of 6) starts
                // without delay, with good moves and the bar reset; any other song waits
                // WaitTimeToNextMusicConcert seconds.
                if (CurrentConcertMusicNumber == ConcertMaxMusics / 2)
                {
                    StartCoroutine(GoToNew(0));
                    GoodMovesCounter = 0;
                    MoveBarSpriteTransform.sizeDelta = new Vector2(35, MoveBarSpriteTransform.sizeDelta.y);
                    Debug.Log("goNewOk");
                }
                else
                {
                    StartCoroutine(GoToNew(WaitTimeToNextMusicConcert));
                }
                // The loading page comes down after 0.5 s, even if GoToNew is still waiting.
                StartCoroutine(WaitForDeactiveLoading(0.5f));
            }
            else
            {
            }
        });
    }
    IEnumerator WaitForDeactiveLoading(float s)
    {
        yield return new WaitForSeconds(s);
        LoadingPage.SetActive(false);
    }
    /// <summary>
    /// After the delay, resets per-song state: hearts back to 6, and the award streak and lane
    /// counters back to their start values. It then re-enters GamePlay, whose first frame starts
    /// the music. At the first hard song it also clears the good-move total, empties the bar and
    /// calls MyStarManager.RefreshMode.
    /// </summary>
    IEnumerator GoToNew(float s)
    {
        yield return new WaitForSeconds(s);
        ElapsedTime = 0;
        Time.timeScale = 1;
        GoodMovesYesare = 0;
        HeartValue = 6;
        HealthRefresh();
        LineOneCounter = 1;
        LineTwoCounter = 1;
        LineThreeCounter = 1;
        if (CurrentConcertMusicNumber == ConcertMaxMusics / 2)
        {
            Debug.Log("goRefreshOk");
            GoodMovesCounter = 0;
            RefreshGreenBar();
            MyStarManager.RefreshMode();
        }
        ChangeGameStates(GameStates.GamePlay);
    }
    #endregion
    #region GameState
    public void StartState()
    {

    }
    /// <summary>
    /// For Normal, sets _updatedLevel on the first call after it has been cleared; NextMusicConcert
    /// clears it for each new song.
    /// </summary>
    public void GamePlayState()
    {
        switch (CurrentGamePlayStates)
        {
            case GamePlayStates.Normal:
                if (!_updatedLevel)
                {
                    _updatedLevel = true;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Spawns lane-1 points by waiting the gap between consecutive times, starting from index 1;
    /// the lane-2 and lane-3 versions below follow the same pattern.
    /// </summary>
    IEnumerator LineOneGenerator(float s)
    {
        for (int i = 1; i < CurrentLevel.Line1PointTime.Count; i++)
        {
            yield return new WaitForSeconds(CurrentLevel.Line1PointTime[i] - CurrentLevel.Line1PointTime[i - 1]);
            PointCreator(1, CurrentLevel.Line1PointTime[i]);
        }
    }
    IEnumerator LineTwoGenerator(float s)
    {
        for (int i = 1; i < CurrentLevel.Line2PointTime.Count; i++)
        {
            yield return new WaitForSeconds(CurrentLevel.Line2PointTime[i] - CurrentLevel.Line2PointTime[i - 1]);
            PointCreator(2, CurrentLevel.Line2PointTime[i]);
        }
    }
    IEnumerator LineThreeGenerator(float s)
    {
        for (int i = 1; i < CurrentLevel.Line3PointTime.Count; i++)
        {
            yield return new WaitForSeconds(CurrentLevel.Line3PointTime[i] - CurrentLevel.Line3PointTime[i - 1]);
            PointCreator(3, CurrentLevel.Line3PointTime[i]);
        }
    }
    /// <summary>
    /// Takes a free point from the lane's pool (Line is 1 to 3), activates it with its shifted note
    /// time, and marks it as an award point when asked. The award is a heart while HeartValue is
    /// under 6, otherwise a coin, judged at spawn time. Every point is deactivated 3 scaled seconds
    /// later, even if it is never touched.
    /// </summary>
    void PointCreator(int Line, float MyPointTime, bool CreateAward = false)
    {
        PointScript point = MyPointPool[Line - 1].GetFreeItem();
        point.Activate();
        point.MyTime = MyPointTime;
        #region Award
        if (CreateAward)
        {
            if (HeartValue < 6)
            {
                CurrentAward = AwardType.Heart;
            }
            else
            {
                CurrentAward = AwardType.Coin;
            }
            point.ThisAward = true;
            point.MyAwardType = CurrentAward;
        }
        else
        {
            point.ThisAward = false;
        }

        #endregion
        StartCoroutine(DeactivePoints(3f, point));
    }
    IEnumerator DeactivePoints(float s, PointScript p)
    {
        yield return new WaitForSeconds(s);
        p.Deactivate();
    }
    /// <summary>
    /// Chooses the award type once. The first call sets GiveGoodMoveAward and picks heart or coin
    /// by HeartValue, and every later call returns at once.
    /// </summary>
    public void AwardSetLine()
    {
        if (!GiveGoodMoveAward)
        {
            GiveGoodMoveAward = true;
            if (HeartValue < 6)
            {
                CurrentAward = AwardType.Heart;
            }
            else
            {
                CurrentAward = AwardType.Coin;
            }
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// Scores a hit: raises the total and the streak, and grants the next star or gem when the
    /// whole-match percentage passes its threshold. Every GoodMoveMax consecutive hits marks one
    /// random lane so its next spawned point carries an award. The bar width is then set from the
    /// total.
    /// </summary>
    public void GoodMove()
    {
        GoodMovesCounter++;
        GoodMovesYesare++;
        // Stars are checked only while GoingToLineNumber is 1 to 3, and gems only while
        // GoingGemLine is not 0. Each threshold is compared with DarsadMoveAzAll; e.g. 101 hits of
        // 200 notes gives 50 with integer division.
        if (MyStarManager.GoingToLineNumber < 4 && DarsadMoveAzAll() > MyStarManager.StarDarsad[MyStarManager.GoingToLineNumber - 1])
        {
            MyStarManager.SetStar();
        }
        if (MyStarManager.GoingGemLine != 0 && DarsadMoveAzAll() > MyStarManager.GemDarsad[MyStarManager.GoingGemLine - 1])
        {
            MyStarManager.SetGem();
        }
        if (GoodMovesYesare == GoodMoveMax)
        {
            GoodMovesYesare = 0;
            // Random.Range with int arguments excludes the upper bound, so the lane is 1, 2 or 3
            // and exactly one lane flag ends up true.
            CurrentLineAward = Random.Range(1, 4);
            switch (CurrentLineAward)
            {
                case 1:
                    CurrentLevel.ThisPointAward1 = true;
                    CurrentLevel.ThisPointAward2 = false;
                    CurrentLevel.ThisPointAward3 = false;
                    break;
                case 2:
                    CurrentLevel.ThisPointAward1 = false;
                    CurrentLevel.ThisPointAward2 = true;
                    CurrentLevel.ThisPointAward3 = false;
                    break;
                case 3:
                    CurrentLevel.ThisPointAward1 = false;
                    CurrentLevel.ThisPointAward2 = false;
                    CurrentLevel.ThisPointAward3 = true;
                    break;
                default:
                    break;
            }
            AuidoManager.Instance.PlayEncour();
        }
        Vector2 temp = MoveBarSpriteTransform.sizeDelta;
        temp.x = DarsadMoveNav(GoodMovesCounter);
        MoveBarSpriteTransform.sizeDelta = temp;
    }
    /// <summary>
    /// Sets the bar to its empty width of 35.
    /// </summary>
    public void RefreshGreenBar()
    {
        Vector2 temp = MoveBarSpriteTransform.sizeDelta;
        temp.x = DarsadMoveNav(0);
        MoveBarSpriteTransform.sizeDelta = temp;
    }
    /// <summary>
    /// Records a miss and breaks the award streak. Hearts drop by one down to a floor of 1. A miss
    /// at 1 heart instead pauses with the pay-coin dialog, or shows the learn page in a tutorial,
    /// and the count stays at 1. For example, 2 hearts become 1, and the next miss opens the
    /// dialog.
    /// </summary>
    public void Mistake()
    {
        MatchMistake++;
        GoodMovesYesare = 0;
        if (HeartValue > 1)
        {
            HeartValue--;
        }
        else
        {
            if (!MainManager.Instance.ToturialMatch)
            {
                ChangeGameStates(GameStates.Pause);
                ChangePauseStates(PauseStates.PayCoin);
                // Video ads are offered only with a connection and all three ad availability flags
                // set; any other case clears CanSeeVideoAds.
                if (AdManager.Instance.HasConnection())
                {
                    if (AdManager.Instance.TapsellIsAvailableSkippable && AdManager.Instance.AdPlayAvableble && AdManager.Instance.TapsellIsAvailableNonSkippable)
                    {
                        CanSeeVideoAds = true;
                    }
                    else
                    {
                        CanSeeVideoAds = false;
                    }
                }
                else
                {
                    CanSeeVideoAds = false;
                }
            }
            else
            {
                ShowLearning();
            }
        }
        HealthRefresh();
    }
    /// <summary>
    /// Picks the dialog for CurrentPauseStates and shows it; a state without a case keeps the
    /// previous CurrentDialog.
    /// </summary>
    public void ShowDialog()
    {
        switch (CurrentPauseStates)
        {
            case PauseStates.MenuPause:
                CurrentDialog = PauseMenu;
                break;
            case PauseStates.PayCoin:
                CurrentDialog = PayCoinDialog;
                break;
            case PauseStates.ShowTapsell:
                CurrentDialog = ShowTapsellDialog;
                break;
            default:
                break;
        }
        CurrentDialog.SetActive(true);
    }
    /// <summary>
    /// Hides the open dialog and clears the slot, so a dialog must have been shown first.
    /// </summary>
    public void HideDialog()
    {
        CurrentDialog.SetActive(false);
        CurrentDialog = null;
    }
    /// <summary>
    /// Stops every coroutine on this object, including pending point deactivations, delayed heart
    /// gifts and concert timers, then resets each lane's pool.
    /// </summary>
    public void StopAllCoroutinesGameScene()
    {
        StopAllCoroutines();
        for (int i = 0; i < MyPointPool.Length; i++)
        {
            MyPointPool[i].ResetMyPool();
        }
    }
    /// <summary>
    /// Restores six hearts and shows the Numbers object; WaitForEndNumbers hides it again and
    /// returns to GamePlay with CurrentMistake back at 9.
    /// </summary>
    public void ShowNumbersForTryAgian()
    {
        Numbers.SetActive(true);
        HeartValue = 6;
        HealthRefresh();
    }
    IEnumerator WaitForEndNumbers(float s)
    {
        yield return new WaitForSeconds(s);
        Numbers.SetActive(false);
        CurrentMistake = 9;
        ChangeGameStates(GameStates.GamePlay);
    }
    /// <summary>
    /// Without animation, the hearts are added and shown at once. With animation, the heart gift is
    /// shown, its animator gets the lane through the Line parameter, and the value is added one
    /// scaled second later; StopAllCoroutinesGameScene within that second cancels the addition.
    /// </summary>
    public void AddHeart(int Value, bool WithAnimation = false, int lineNumber = 1)
    {
        if (WithAnimation)
        {
            HeartGift.SetActive(true);
            HeartGiftAnimator.SetInteger("Line", lineNumber);
            StartCoroutine(AddHeartValue(1, Value));
        }
        else
        {
            HeartValue += Value;
            HealthRefresh();
        }
    }
    IEnumerator AddHeartValue(float s, int v)
    {
        yield return new WaitForSeconds(s);
        HeartValue += v;
        HealthRefresh();
    }
    /// <summary>
    /// Shows the coin gift and adds CoinGiftNumber to TakedCoin, which Update credits to
    /// MainManager.Coin on game over.
    /// </summary>
    public void AddCoinWithAnimation()
    {
        CoinGift.SetActive(true);
        TakedCoin += CoinGiftNumber;
    }
    /// <summary>
    /// Fades every active point in every pool to half alpha and passes s on to each touch
    /// detector's DisableGameOver.
    /// </summary>
    public void DisableGameOver(float s)
    {
        for (int i = 0; i < MyPointPool.Length; i++)
        {
            for (int j = 0; j < MyPointPool[i].items.Length; j++)
            {
                if (MyPointPool[i].items[j].IsActive)
                {
                    MyPointPool[i].items[j].GoToHalfAlpha();
                }
            }
        }
        for (int i = 0; i < MyTouchDetecters.Length; i++)
        {
            MyTouchDetecters[i].DisableGameOver(s);
        }
    }
    /// <summary>
    /// Sets MatchNotesCount, the base for all percentages. A normal level counts its loaded lanes
    /// minus 3, one skipped index 0 per lane: lists of 51, 41 and 31 entries give 120. A concert
    /// sums point counts from CounterPoints callbacks, over the first half of FileName for Easy and
    /// the second half otherwise.
    /// </summary>
    public void SetNotsCount()
    {
        if (LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Field == LevelField.Normal)
        {
            MatchNotesCount = CurrentLevel.Line1PointTime.Count + CurrentLevel.Line2PointTime.Count + CurrentLevel.Line3PointTime.Count - 3;
        }
        else
        {
            int notesTotal = 0;
            if (CurrentConcertLevel == ConcertLevel.Easy)
            {
                for (int i = 0; i < LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FileName.Length / 2; i++)
                {
                    // notesTotal is shared by all callbacks, and MatchNotesCount is only ever
                    // raised to the running sum, so it ends at the set's total whatever order the
                    // callbacks arrive in; until then it keeps its previous value.
                    ImportManager.Instance.CounterPoints(LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FileName[i], (pointsCount) =>
                    {
                        if (pointsCount != 0)
                        {
                            notesTotal += pointsCount;
                        }
                        if (notesTotal > MatchNotesCount)
                        {
                            MatchNotesCount = notesTotal;
                        }
                    });
                }
            }
            else
            {
                // Starts at FileName.Length / 2, the same split the hard set uses elsewhere; with
                // 7 files, indices 3 to 6 are counted.
                for (int i = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FileName.Length / 2; i < LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FileName.Length; i++)
                {
                    ImportManager.Instance.CounterPoints(LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].FileName[i], (pointsCount) =>
                    {
                        if (pointsCount != 0)
                        {
                            notesTotal += pointsCount;
                        }
                        if (notesTotal > MatchNotesCount)
                        {
                            MatchNotesCount = notesTotal;
                        }
                    });
                }
            }
        }
    }
    /// <summary>
    /// Maps good moves to a bar width from 35 to 730 pixels, in whole-percent steps. For 50 of 200
    /// notes: 5000 / 200 = 25 percent, and 25 * 695 / 100 = 173 pixels after truncation, giving a
    /// width of 208. Integer division by a MatchNotesCount of 0 throws.
    /// </summary>
    public int DarsadMoveNav(int t)
    {
        int percent = t * 100 / MatchNotesCount;//درصد
        int pixels = percent * 695 / 100;//پیکسل
        return 35 + pixels;
    }
    /// <summary>
    /// Whole-match hit percentage, truncated; e.g. 3 of 8 notes gives 300 / 8 = 37.
    /// </summary>
    public int DarsadMoveAzAll()
    {
        return GoodMovesCounter * 100 / MatchNotesCount;//درصد
    }
    /// <summary>
    /// Must follow every change to HeartValue to keep the displayed number in step.
    /// </summary>
    public void HealthRefresh()
    {
        HeartValueText.text = HeartValue.ToString();
    }
    #endregion
    #region Learn
    /// <summary>
    /// Freezes music and time and shows the learn page; HideLearning undoes all three.
    /// </summary>
    public void ShowLearning()
    {
        AuidoManager.Instance.PauseMusic();
        Time.timeScale = 0;
        ChangeGameStates(GameStates.LearnPage);
    }
    /// <summary>
    /// Resumes play from the learn page: time back to 1, GamePlay state, six hearts shown, and
    /// music resumed.
    /// </summary>
    public void HideLearning()
    {
        _numberOfClick = 1;
        _numberOfClick++;
        if (_numberOfClick == 2)
        {
            _numberOfClick = 1;
            Time.timeScale = 1;
            ChangeGameStates(GameStates.GamePlay);
            HeartValue = 6;
            HealthRefresh();
            AuidoManager.Instance.PlayMusic();
        }
    }
    #endregion 
    #region AppPause
    /// <summary>
    /// Unity calls this when the application is paused or resumed. Pausing the app mid-song opens
    /// the pause menu, which the Pause branch of Update then freezes.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused && CurrentGameState == GameStates.GamePlay)
        {
            ChangeGameStates(GameStates.Pause);
            ChangePauseStates(PauseStates.MenuPause);
        }
    }
    #endregion
}
