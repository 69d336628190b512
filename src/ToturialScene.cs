/*
 * Holds the tutorial's current state for other code through a static Instance set in Awake. The
 * concert-out animation is shown only while that state is ShowOutConcert.
 */
using UnityEngine;

public class ToturialScene : MonoBehaviour {

    private static ToturialScene _refrence = null;
    /// <summary>
    /// Null until this object's Awake has run; a later instance's Awake replaces it.
    /// </summary>
    public static ToturialScene Instance { get { return _refrence; } }

    public ToturialStates CurrentState;
    public Steps CurrentSteps;

    public GameObject ConcertOutAnimation;

    /// <summary>
    /// Each known state is stored and the animation hidden, except ShowOutConcert, which shows it.
    /// An unknown value leaves both the state and the animation unchanged.
    /// </summary>
    public void ChangeToturialState(ToturialStates state) {
        switch (state) {
            case ToturialStates.ShowOutConcert:
                CurrentState = ToturialStates.ShowOutConcert;
                ConcertOutAnimation.SetActive(true);
                break;
            case ToturialStates.Start:
                CurrentState = ToturialStates.Start;
                ConcertOutAnimation.SetActive(false);
                break;
            case ToturialStates.Steps:
                CurrentState = ToturialStates.Steps;
                ConcertOutAnimation.SetActive(false);
                break;
            case ToturialStates.GamePlay:
                CurrentState = ToturialStates.GamePlay;
                ConcertOutAnimation.SetActive(false);
                break;
            case ToturialStates.Pause:
                CurrentState = ToturialStates.Pause;
                ConcertOutAnimation.SetActive(false);
                break;
            case ToturialStates.ShowEnd:
                CurrentState = ToturialStates.ShowEnd;
                ConcertOutAnimation.SetActive(false);
                break;
            default:
                break;
        }
    }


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
