/*
 * Each frame copies MainManager's volume setting onto AudioListener.volume when the two differ,
 * and logs the current volume on every frame either way.
 */
using UnityEngine;

public class AudioListenerVolumeController : MonoBehaviour {

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if (AudioListener.volume != MainManager.Instance.AudioListenersValume)
        {
            Debug.Log(AudioListener.volume);
            AudioListener.volume = MainManager.Instance.AudioListenersValume;
        }
        else
            Debug.Log(AudioListener.volume);
    }
}
