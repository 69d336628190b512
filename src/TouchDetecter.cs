/*
 * Handles presses on one of three note lanes. Start stretches the object along z from StartPos to
 * EndPos and subscribes to its UiObject. A touch or the lane's arrow key calls Touch, but only in
 * GamePlay. Touch consumes the front entry of LinePoints as a hit, plays effects and grants any
 * award, or counts a miss when the lane is empty. DisableGameOver opens a timed window in which
 * hits clear the point's faded state, and neither hits nor misses are scored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchDetecter : MonoBehaviour {

    public bool DisableGameOverBool = false;                  
    public Line MyLine; 
    public GameObject MyNote;
    public GameObject MyHalo;
    public GameObject Particles;
    public GameObject MyNoteB;
    public GameObject MyHaloB;
    public GameObject ParticlesB;
    public Transform StartPos;
    public Transform EndPos;
    public List<PointScript> LinePoints;
    private int _mistakeNumber = 0;
    private Transform _thisTransform;

    private UiObject ui;
    private int _currentIndex;

    /// <summary>
    /// Maps the lane to 1 to 3 and any other value to 0. Touch passes it to AddHeart, and minus one
    /// as a zero-based index to ShowWrong.
    /// </summary>
    public int MyLineNumber
    {
        get
        {
            switch (MyLine)
            {
                case Line.Line1:
                    return 1;
                case Line.Line2:
                    return 2;
                case Line.Line3:
                    return 3;
                default:
                    return 0;
            }
        }
    }
   void Start ()
   {
        _thisTransform = GetComponent<Transform>();
        
        // Centers the object between the two markers on z and sets its z scale to their distance.
        // Markers at z 10 and -2 give z 4 and scale 12.
        _thisTransform.position = new Vector3(_thisTransform.position.x, _thisTransform.position.y,
                                    (StartPos.position.z + EndPos.position.z) / 2f);
        _thisTransform.localScale = new Vector3(1, 1, StartPos.position.z - EndPos.position.z);

        ui = GetComponent<UiObject>();
        ui.OnTouchOrMouseDownEvent += ui_OnTouchOrMouseDownEvent;
        ui.OnTouchingOrHoldEvent += ui_OnTouchingOrHoldEvent;
        ui.OnDetouchOrMouseUpEvent += ui_OnDetouchOrMouseUpEvent;
   }

   void ui_OnTouchOrMouseDownEvent(Vector3 pos, int index) {
       // Records which touch pressed the lane; the hold and release handlers ignore other indices.
       _currentIndex = index;
       if (GameScene.Instance.CurrentGameState == GameStates.GamePlay) {
           Touch();
       }
   }

   void ui_OnTouchingOrHoldEvent(Vector3 pos, int index) {
       if (_currentIndex != index) {
           return;
       }
   }

   void ui_OnDetouchOrMouseUpEvent(Vector3 pos, int index) {
       if (_currentIndex != index) {
           return;
       }
   }

   void Touch() {
           // Every press counts as a click and plays the hand animation, whether it hits or
           // misses.
           GameScene.Instance.TouchClicked += 1;
            CharactersManager.Instance.PlaySantoriHand();
            if (LinePoints.Count > 0)
            {
                // If an effect is still active from an earlier hit, its B copy is used instead, so
                // two quick hits can both show.
                if (!MyNote.activeSelf)
                {
                    MyNote.SetActive(true);
                }
                else
                {
                    MyNoteB.SetActive(true);
                }
                if (!MyHalo.activeSelf)
                {
                    MyHalo.SetActive(true);
                }
                else
                {
                    MyHaloB.SetActive(true);
                }
                if (!Particles.activeSelf)
                {
                    Particles.SetActive(true);
                }
                else
                {
                    ParticlesB.SetActive(true);
                }
                // Inside the disabled window a hit also clears the point's game-over suppression
                // and its half-alpha look.
                if (DisableGameOverBool)
                {
                    LinePoints[0].DisableGameOver = false;
                    LinePoints[0].SpriteAnimator.SetBool("HalfAlpha", false);
                }
                if (LinePoints[0].ThisAward)
                {
                    if (LinePoints[0].MyAwardType == AwardType.Heart)
                    {
                        GameScene.Instance.AddHeart(1, true, MyLineNumber);
                    }
                    else
                    {
                        GameScene.Instance.AddCoinWithAnimation();   
                    }
                }
                
                
                // The point is deactivated and removed from the front, so the next entry becomes
                // the target of the following press.
                LinePoints[0].DeactiveTwin();
                LinePoints[0]._addSelf = false;
                LinePoints[0].DeActivateMaterial();
                LinePoints[0].Deactivate();
                
                LinePoints.Remove(LinePoints[0]);
                if (!DisableGameOverBool)
                {
                    GameScene.Instance.GoodMove();
                }
            }
            else
            {
                if (!DisableGameOverBool)
                {
                    // Misses on an empty lane are counted first. From 0, five misses raise the
                    // count to 5, and the sixth records a mistake, shows the wrong marker for this
                    // lane, plays the mistake sound and resets the count. The counter is on
                    // GameScene, so misses on all lanes add up together.
                    if (GameScene.Instance.WrongTouchYeksare > 4)
                    {
                        GameScene.Instance.WrongTouchYeksare = 0;
                        GameScene.Instance.Mistake();
                        WrongCanvas.Instance.ShowWrong(MyLineNumber -1, true);
                        AuidoManager.Instance.PlayMistake();
                    }
                    else
                    {
                        GameScene.Instance.WrongTouchYeksare += 1;
                    }
                }
            }
   }
    
   void Update ()
   {
       if (GameScene.Instance.CurrentGameState != GameStates.GamePlay) {
           return;
       }
       // Keyboard input: the left, down and right arrows press lanes 1, 2 and 3.
       switch (MyLine) {
           case Line.Line1:
               if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                   Touch();
               }
               break;
           case Line.Line2:
               if (Input.GetKeyDown(KeyCode.DownArrow)) {
                   Touch();
               }
               break;
           case Line.Line3:
               if (Input.GetKeyDown(KeyCode.RightArrow)) {
                   Touch();
               }
               break;
           default:
               break;
       }
   }

    /// <summary>
    /// Sets the flag at once; WaitForEnableGameOver clears it after s seconds.
    /// </summary>
    public void DisableGameOver(float s)
    {
        DisableGameOverBool = true;
        StartCoroutine(WaitForEnableGameOver(s));
    }

    IEnumerator WaitForEnableGameOver(float s)
    {
        yield return new WaitForSeconds(s);
        DisableGameOverBool = false;
        
    }


}
