/*
 * Connects InputManager's global hit events to one collider. While its UI group is active, the
 * collider is enabled and the object listens. Hits on its own collider are raised again as down,
 * up or hold events, plus a general event with the full payload. If a down or hold is followed by
 * no further hit on the next frame, a Cancel is raised, as when the pointer leaves the collider
 * while pressed.
 */
using UnityEngine;
using System.Collections;

public class UiObject : MonoBehaviour {
    public delegate void onTouchOrMouse(MouseOrTouchEvent mouseOrTouchEvent);        
    public event onTouchOrMouse OnTouchOrMouseEvent;

    public delegate void onTouchOrMouseDown(Vector3 pos, int index);
    public event onTouchOrMouseDown OnTouchOrMouseDownEvent;

    public delegate void onDetouchOrMouseUp(Vector3 pos, int index);
    public event onDetouchOrMouseUp OnDetouchOrMouseUpEvent;

    public delegate void onTouchingOrHold(Vector3 pos, int index);
    public event onTouchingOrHold OnTouchingOrHoldEvent;

    public delegate void onCancel(Vector3 pos, int index);
    public event onCancel OnCancelEvent;

    public UiGroups MyUI_Group;

    private Collider _collider;
    private bool _cancel = false;
    private MouseOrTouchEvent _cancelEvent = new MouseOrTouchEvent();
    private GameObject _gameObject;

    void Awake() {
        _gameObject = gameObject;
        _collider = GetComponent<Collider>();
        // Starts disabled so raycasts cannot hit it until OnEnable finds its group active.
        _collider.enabled = false;
    }

    void OnEnable() {
        InputManager.OnUIGroupChangeEvent += onUIGroupChangeEvent;
		// Applies the current groups at once, since a change raised while this object was disabled
		// was not received.
		onUIGroupChangeEvent(InputManager.ActiveUI_Groups);
    }

    void OnDisable() {
        InputManager.OnUIGroupChangeEvent -= onUIGroupChangeEvent;
        InputManager.OnMouseOrTouchEvent -= onMouseOrTouchEvent;
        // Unsubscribes from both static events so a disabled object gets no input and stays out of
        // the listener lists.
        _collider.enabled = false;
    }

    void onUIGroupChangeEvent(UiGroups[] grpArr) {
        _collider.enabled = false;
        // Removing first keeps the handler from being added twice when several group changes
        // arrive.
        InputManager.OnMouseOrTouchEvent -= onMouseOrTouchEvent; // remove to backup duplicate event

        foreach (UiGroups group in grpArr) {
            if (group == MyUI_Group) {
                _collider.enabled = true;
                InputManager.OnMouseOrTouchEvent += onMouseOrTouchEvent;
            }
        }
    }

    void onMouseOrTouchEvent(Collider collider, MouseOrTouchEvent mouseOrTouchEvent) {
        if (collider == _collider) {

            // Only down, up and hold reach the specific events here; the general event below
            // receives every hit.
            switch (mouseOrTouchEvent.type) {
                case MouseOrTouchType.TouchOrMouseDown:
                    if (OnTouchOrMouseDownEvent != null) {
                        OnTouchOrMouseDownEvent(mouseOrTouchEvent.pos, mouseOrTouchEvent.mouseOrTouchIndex);
                    }
                    break;
                case MouseOrTouchType.DetouchOrMouseUp:
                    if (OnDetouchOrMouseUpEvent != null) {
                        OnDetouchOrMouseUpEvent(mouseOrTouchEvent.pos, mouseOrTouchEvent.mouseOrTouchIndex);
                    }
                    break;
                case MouseOrTouchType.TouchingOrHold:
                    if (OnTouchingOrHoldEvent != null) {
                        OnTouchingOrHoldEvent(mouseOrTouchEvent.pos, mouseOrTouchEvent.mouseOrTouchIndex);
                    }
                    break;
            }

            if (OnTouchOrMouseEvent != null) {
                OnTouchOrMouseEvent(mouseOrTouchEvent);
            }

            // Each hit flips _cancel and starts one checkCancel. A hit on the next frame flips it
            // back before the earlier check resumes, so that check sees false and only restores
            // the flag.
            _cancel = !_cancel; // change the cancel every touch
            _cancelEvent.type = mouseOrTouchEvent.type;
            _cancelEvent.pos = mouseOrTouchEvent.pos;
            _cancelEvent.mouseOrTouchIndex = mouseOrTouchEvent.mouseOrTouchIndex;

            if (_gameObject.activeInHierarchy) {
                // An inactive object cannot start coroutines, so no cancel check is made then.
                StartCoroutine(checkCancel());
            }
        }
    }

    /// <summary>
    /// Resumes one frame after a hit. If _cancel is still set, no later hit arrived. A last type of
    /// down or hold is then reported as Cancel through both OnCancelEvent and OnTouchOrMouseEvent,
    /// while a last up needs no cancel.
    /// </summary>
    IEnumerator checkCancel() {
        yield return null;

        // if state hasn't change
        if (_cancel) {
            // fake cancel
            if (_cancelEvent.type == MouseOrTouchType.TouchOrMouseDown || _cancelEvent.type == MouseOrTouchType.TouchingOrHold) {
                _cancelEvent.type = MouseOrTouchType.Cancel;

                if (OnCancelEvent != null) {
                    OnCancelEvent(_cancelEvent.pos, _cancelEvent.mouseOrTouchIndex);
                }

                if (OnTouchOrMouseEvent != null) {
                    OnTouchOrMouseEvent(_cancelEvent);
                }
            }
        }

        // Flips the flag back so hits and pending checks stay paired.
        _cancel = !_cancel;
    }
}
