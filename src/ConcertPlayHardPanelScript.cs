/*
 * Drives a panel offering a harder concert round. Two seconds after it is enabled it stops a
 * looping audio cue. Its buttons either switch the concert to hard and start the next song, or
 * save stars and gems and end on a win.
 */
using UnityEngine;
using System.Collections;

public class ConcertPlayHardPanelScript : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(WaitForMoment(2));
    }

    IEnumerator WaitForMoment(float s)
    {

        yield return new WaitForSeconds(s);

        AuidoManager.Instance.StopAgainAgainAudio();
    }

    public void OnYesClick()
    {
        AuidoManager.Instance.StopAgainAgainAudio();
        // Sets the level first so SetNotsCount and NextMusicConcert work with the hard setting.
        GameScene.Instance.CurrentConcertLevel = ConcertLevel.Hard;
        GameScene.Instance.SetNotsCount();
        GameScene.Instance.NextMusicConcert();

    }

    public void OnNoClick()
    {
        AuidoManager.Instance.StopAgainAgainAudio();
        GameScene.Instance.MyStarManager.SaveStarsData();
        GameScene.Instance.MyStarManager.SaveGemData();
        GameScene.Instance.ChangeGameStates(GameStates.ConcertWin);
    }
}
