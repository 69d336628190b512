/*
 * Plays store song previews. PlayMusic loads clip n from ShopManager, stops the main music and
 * restarts the timer. Update then ends the preview after MaxTimePlay seconds and resumes the main
 * music.
 */
using UnityEngine;
using System.Collections;

public class StoreMusicTabScript : MonoBehaviour
{
    /// <summary>
    /// -1 means no preview is playing; otherwise it holds the ShopMusics index.
    /// </summary>
    public int CurrentMusicPlay = -1;
    public PlayState CurrentState = PlayState.Stop;
    public float MaxTimePlay;
    public AudioSource MyAudioSource;
    public float _timer;

    void Update()
    {
        if (CurrentState == PlayState.Play)
        {
            _timer += Time.deltaTime;

            if (_timer > MaxTimePlay)
            {
                MyAudioSource.Stop();
                SceneLoader.Instance.MainMusic.Play();
                CurrentMusicPlay = -1;
                CurrentState = PlayState.Stop;
            }
        }
    }

    public void PlayMusic(int n)
    {
        if (CurrentMusicPlay == -1)
        {
            CurrentMusicPlay = n;
            MyAudioSource.clip = ShopManager.Instance.ShopMusics[n].Clip;
            MyAudioSource.Play();
            CurrentState = PlayState.Play;
            _timer = 0;
        }
        else
        {
            MyAudioSource.Stop();
            // Calling again during a preview switches to the new clip and restarts the timer;
            // StopAllCoroutines ends any pending WaitForPuzz.
            StopAllCoroutines();
            CurrentMusicPlay = n;
            MyAudioSource.clip = ShopManager.Instance.ShopMusics[n].Clip;
            MyAudioSource.Play();
            _timer = 0;
            CurrentState = PlayState.Play;
        }
        SceneLoader.Instance.MainMusic.Stop();
    }

    IEnumerator WaitForPuzz(float s)
    {
        yield return new WaitForSeconds(s);
        MyAudioSource.Stop();
        SceneLoader.Instance.MainMusic.Play();
        CurrentMusicPlay = -1;
    }

}
