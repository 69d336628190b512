/*
 * Turns raw mouse or touch input into per-collider events. Each frame it casts rays from every
 * registered camera against the UI layers and raises one static event for every collider hit,
 * tagged down, hold or up. Listeners subscribe and check the collider themselves. A separate
 * static list of active UI groups, changed through SetActiveUIGroups, tells listeners which of
 * them should currently react. No event is raised while InputCamerasArr is null.
 */
using UnityEngine;

/// <summary>
/// Event payload: pos is the world-space hit point, not a screen position, and mouseOrTouchIndex is
/// the touch index, which is 0 for the mouse.
/// </summary>
public class MouseOrTouchEvent {
    public MouseOrTouchType type;
    public Vector3 pos;
    public int mouseOrTouchIndex;
}

public class InputManager : MonoBehaviour {

    public delegate void MouseOrTouchEventDelegate(Collider collider, MouseOrTouchEvent mouseOrTouchEvent);
    public static event MouseOrTouchEventDelegate OnMouseOrTouchEvent;

    public delegate void UIGroupChangeDelegate(UiGroups[] grpsArr);
    public static event UIGroupChangeDelegate OnUIGroupChangeEvent;
    /// <summary>
    /// Starts with only the General group active, so objects in other groups ignore input until
    /// SetActiveUIGroups changes the list.
    /// </summary>
    public static UiGroups[] ActiveUI_Groups = new UiGroups[]{UiGroups.General};

    private static InputManager _reference = null;
    public static InputManager Instance {get {return _reference;}}

    public LayerMask UI_Layers;
    /// <summary>
    /// Static and null by default; Update does nothing until it is assigned.
    /// </summary>
    public static Camera[] InputCamerasArr = null;
    
    private bool _isPhoneDevice;
    private Touch[] _touchesArr;
    private Ray _ray;
    private TouchPhase _touchPhase;
    private RaycastHit[] _hitsInfo;
    /// <summary>
    /// One instance is reused for every raised event, so a listener must copy any field it needs
    /// after the call returns.
    /// </summary>
    private MouseOrTouchEvent _mouseOrTouchEvent = new MouseOrTouchEvent();

    /// <summary>
    /// Stores the groups before raising the change event, so a listener that reads ActiveUI_Groups
    /// during the event sees the new set.
    /// </summary>
    public static void SetActiveUIGroups(UiGroups[] grpsArr) {
        ActiveUI_Groups = grpsArr;

        if (OnUIGroupChangeEvent != null) {
            OnUIGroupChangeEvent(grpsArr);
        }
    }

    void Awake() {
        _reference = this;
        // Only Android, iPhone and WP8 players read touches; every other platform, the editor
        // included, uses the left mouse button.
        _isPhoneDevice = Application.platform == RuntimePlatform.Android ||
                         Application.platform == RuntimePlatform.IPhonePlayer ||
                         Application.platform == RuntimePlatform.WP8Player;
    }

    void Update() {
        if (InputCamerasArr != null) {
            if (_isPhoneDevice) {
                _touchesArr = Input.touches;

                // Each touch is cast through each camera separately, and every resulting hit is
                // reported with that touch's index i.
                for (int i = 0; i < _touchesArr.Length; i++) {
                    foreach (Camera camera in InputCamerasArr) {
                        _ray = camera.ScreenPointToRay(_touchesArr[i].position);
                        checkTouchHits(Physics.RaycastAll(_ray.origin, _ray.direction, Mathf.Infinity, UI_Layers), i, camera);
                    }
                }
            }
            else {
                foreach (Camera camera in InputCamerasArr) {
                    checkMouseHits(camera);
                }
            }
        }
    }

    void checkTouchHits(RaycastHit[] hitsInfo, int touchIndex, Camera camera) {
        if (OnMouseOrTouchEvent != null) {
            for (int i = 0; i < hitsInfo.Length; i++) {
                _touchPhase = _touchesArr[touchIndex].phase;
                _mouseOrTouchEvent.type = MouseOrTouchType.None;

                // Moved and Stationary both count as holding, so a finger resting still keeps
                // reporting hold every frame.
                if (_touchPhase == TouchPhase.Moved || _touchPhase == TouchPhase.Stationary) {
                    _mouseOrTouchEvent.type = MouseOrTouchType.TouchingOrHold;
                }
                else if (_touchPhase == TouchPhase.Began) {
                    _mouseOrTouchEvent.type = MouseOrTouchType.TouchOrMouseDown;
                }
                else if (_touchPhase == TouchPhase.Ended || _touchPhase == TouchPhase.Canceled) {
                    _mouseOrTouchEvent.type = MouseOrTouchType.DetouchOrMouseUp;
                }

                if (_mouseOrTouchEvent.type != MouseOrTouchType.None) {
                    _mouseOrTouchEvent.pos = hitsInfo[i].point;
                    _mouseOrTouchEvent.mouseOrTouchIndex = touchIndex;
                    OnMouseOrTouchEvent(hitsInfo[i].collider, _mouseOrTouchEvent);
                }
            }
        }
    }

    void checkMouseHits(Camera camera) {
        if (OnMouseOrTouchEvent != null) {
            _mouseOrTouchEvent.type = MouseOrTouchType.None;

            // Checked in this order because GetKey is also true on the frame the button goes down;
            // testing GetKeyDown first makes that frame report down rather than hold. On the
            // release frame GetKey is false, so GetKeyUp is reached.
            if (Input.GetKeyDown(KeyCode.Mouse0)) {
                _mouseOrTouchEvent.type = MouseOrTouchType.TouchOrMouseDown;
            }
            else if (Input.GetKey(KeyCode.Mouse0)) {
                _mouseOrTouchEvent.type = MouseOrTouchType.TouchingOrHold;
            }
            else if (Input.GetKeyUp(KeyCode.Mouse0)) {
                _mouseOrTouchEvent.type = MouseOrTouchType.DetouchOrMouseUp;
            }

            // The ray is cast only while the button is pressed, held or released, so plain mouse
            // movement raises no events.
            if (_mouseOrTouchEvent.type != MouseOrTouchType.None) {
                _ray = camera.ScreenPointToRay(Input.mousePosition);
                _hitsInfo = Physics.RaycastAll(_ray.origin, _ray.direction, Mathf.Infinity, UI_Layers);
                _mouseOrTouchEvent.mouseOrTouchIndex = 0;

                for (int i = 0; i < _hitsInfo.Length; i++) {
                    _mouseOrTouchEvent.pos = _hitsInfo[i].point;
                    OnMouseOrTouchEvent(_hitsInfo[i].collider, _mouseOrTouchEvent);
                }
            }
        }
    }

    /// <summary>
    /// Disabling the component stops Update, so no input events are raised until it is enabled
    /// again.
    /// </summary>
    public void SetActive(bool state) {
        enabled = state;
    }
}
