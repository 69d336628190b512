using UnityEngine;

public class ToturialScript : MonoBehaviour {

    private static ToturialScript _refrence = null;
    public static ToturialScript Instance {get {return _refrence;}}

    public bool WelcomeShowPage;

    void Awake() {
        _refrence = this;
    }
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        
    }
}
