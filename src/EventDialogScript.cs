/*
 * Offers an event match: every frame it shows the remaining time from the menu scene, and on
 * acceptance it sets up and loads a random event level.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventDialogScript : MonoBehaviour
{
    public Text StayTimerText;
    GameObject _thisGameObject;

    void Start()
    {
        // Cached in Start, so Accept and Close rely on Start having run.
        _thisGameObject = gameObject;
    }
    void Update()
    {
        StayTimerText.text = MenuScene.Instance.StayTime().ToString();
    }
    public void Accept()
    {
        MenuScene.Instance.EventUsedThisMatch = true;
        MainManager.Instance.EventMatch = true;
        MainManager.Instance.ToturialMatch = false;
        // The integer Random.Range excludes its upper bound, so any entry of LevelsevenetRandom
        // may be picked; entries are used as one-based level numbers.
        MainManager.Instance.LevelNumber = MenuScene.Instance.LevelsevenetRandom[Random.Range(0, MenuScene.Instance.LevelsevenetRandom.Length)];
        MainManager.Instance.GroupPerformance = LevelManager.Instance.levels[MainManager.Instance.LevelNumber - 1].Type == LevelType.Group;
        MainManager.Instance.DifficultyLevel = 1;
        MenuScene.Instance.ShowingEvent = 0;
        // Event matches always use the sprites of salon 0.
        MainManager.Instance.CurrentSalon.Goldon = Resources.Load("Sprites/Salons/0/Goldon", typeof(Sprite)) as Sprite;
        MainManager.Instance.CurrentSalon.Parde = Resources.Load("Sprites/Salons/0/Parde", typeof(Sprite)) as Sprite;

        SceneLoader.Instance.LoadScene(Scenes.GamePlay);
        _thisGameObject.SetActive(false);


    }
    public void Close()
    {
        _thisGameObject.SetActive(false);
    }

}
