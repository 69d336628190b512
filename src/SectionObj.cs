/*
 * Reports a release on one scrollable item to its SectionScroller, which decides whether it counts
 * as a selection. Init must run before the first release, since the handler uses the stored
 * scroller.
 */
using UnityEngine;

public class SectionObj : MonoBehaviour {

    private SectionScroller _mySectionScroller;
    private int _id;

    public virtual void Start() {
        GetComponent<UiObject>().OnDetouchOrMouseUpEvent += _ui_object_OnDetouchOrMouseUpEvent;
    }

    public void Init(int id, SectionScroller scroller) {
        _id = id;
        _mySectionScroller = scroller;
    }

    void _ui_object_OnDetouchOrMouseUpEvent(Vector3 pos, int index) {
        _mySectionScroller.OnSectionDetouchOrMouseUp(_id);
    }
}
