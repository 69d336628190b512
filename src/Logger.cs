using UnityEngine;
using UnityEngine.UI;

public class Logger : MonoBehaviour {
    public Text MyText;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        MyText.text = "Listener Volume :" + AudioListener.volume +
            "\n" + "MainMusic IsPlaying : " + SceneLoader.Instance.MainMusic.isPlaying +
            "\n" + "Pause : " + AudioListener.pause;

        if (Input.GetKeyDown(KeyCode.L))
            AudioListener.pause = !AudioListener.pause;
	}
}
