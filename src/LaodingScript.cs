/*
 * Waits one second after start, then loads the scene named Loader.
 */
using UnityEngine;

public class LaodingScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("Load", 1);
	}

    public void Load()
    {
        Application.LoadLevel("Loader");
    }
}
