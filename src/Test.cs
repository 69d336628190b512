using UnityEngine;

public class Test : MonoBehaviour {
	// Use this for initialization

    public LevelDetails Level;

	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
