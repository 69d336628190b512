/*
 * Abstract horizontal pager. Init places sections side by side under a generated parent, drag
 * events move that parent, and on release Update slides it to a section boundary. A tap on a
 * section reaches OnSectionSelect only if it was released quickly and with little movement.
 * Subclasses implement OnSectionSelect, and overrides of Awake, Start or Update must call the base
 * versions or the parent, the input hookup or the sliding is lost.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public abstract class SectionScroller : MonoBehaviour {
    
    /// <summary>
    /// Distance in local x between neighbouring sections; it is also the snap step.
    /// </summary>
    public float SpaceDistance = 500;
    public float MaxMoveToSelect = 15;
    public float MinMoveToScroll = 30;
    public float ScrollSpeed = 900;

    private bool _canSectionSelected = true;
    private bool _touchedBefore = false;
    private bool _moving = false;

    /// <summary>
    /// Seconds after a press during which a release may still select a section.
    /// </summary>
    private float _maxDelayToSelect = .2f;
    private float _deltaPos = 0;
    private float _deltaMove = 0;
    private float _startPos = 0;
    private float _minPos = 0;
    private float _destPos = 0;
    
    private Transform _parentTr = null;
    private SectionObj[] _sectionsArr;
    private Coroutine _deactiveSelecting;

    public virtual void Awake() {
        // All sections move together under this generated child, so the scroller's own transform
        // stays in place.
        _parentTr = new GameObject("ParentObj").transform;
        _parentTr.parent = transform;
        _parentTr.localPosition = Vector3.zero;
    }

    public virtual void Start() {
        GetComponent<UiObject>().OnTouchOrMouseEvent += SectionScroller_OnTouchOrMouseEvent;
    }

    void SectionScroller_OnTouchOrMouseEvent(MouseOrTouchEvent mouseOrTouchEvent) {
        switch (mouseOrTouchEvent.type) {
            case MouseOrTouchType.None:
                break;
            case MouseOrTouchType.TouchOrMouseDown:
                // Only the first down of a press is used; further down events before a release are
                // ignored.
                if (!_touchedBefore) {
                    _moving = false;
                    _canSectionSelected = _touchedBefore = true;
                    _startPos = _parentTr.localPosition.x;
                    // Keeps the grab offset so the content holds its position relative to the
                    // pointer instead of jumping under it.
                    _deltaPos = mouseOrTouchEvent.pos.x - _parentTr.localPosition.x;
                    if (_deactiveSelecting != null) StopCoroutine(_deactiveSelecting);
                    // Restarts the selection timer so an earlier press's timer cannot cut this one
                    // short.
                    _deactiveSelecting = StartCoroutine(iDeactiveSelecting());
                }
                break;
            case MouseOrTouchType.TouchingOrHold:
                if (_touchedBefore) {
                    // The drag is clamped between _minPos and 0, the offsets that bring the last
                    // and the first section to the origin.
                    _parentTr.localPosition = new Vector3(Mathf.Min(Mathf.Max(_minPos, mouseOrTouchEvent.pos.x - _deltaPos), 0), 0, 0);
                    
                    if (_canSectionSelected) {
                        // Once the drag exceeds MaxMoveToSelect the press can no longer select,
                        // even if the pointer comes back.
                        if (Mathf.Abs(_startPos - _parentTr.localPosition.x) > MaxMoveToSelect) {
                            _canSectionSelected = false;
                        }
                    }
                }
                break;
            case MouseOrTouchType.DetouchOrMouseUp:
            case MouseOrTouchType.Cancel:
                // A move larger than MinMoveToScroll goes on to the next section in the drag
                // direction, and smaller moves snap to the nearest one. With SpaceDistance 500 and
                // a start of 0, a release at -620 gives ((int)(-1.24) - 1) * 500 = -1000, while a
                // release at -20 gives round(-0.04) * 500 = 0.
                if (Mathf.Abs(_startPos - _parentTr.localPosition.x) > MinMoveToScroll) {
                    _destPos = Mathf.Max(_minPos, ((int)(_parentTr.localPosition.x / SpaceDistance) - (_startPos > _parentTr.localPosition.x ? 1 : 0)) * SpaceDistance);
                }
                else {
                    _destPos = Mathf.RoundToInt(_parentTr.localPosition.x / SpaceDistance) * SpaceDistance;
                }
                _moving = true;
                _touchedBefore = false;
                break;
            default:
                break;
        }
    }

    public abstract void OnSectionSelect(int id);

    /// <summary>
    /// Steps ScrollSpeed units per second towards _destPos and lands exactly on it once a step
    /// would overshoot.
    /// </summary>
    public virtual void Update() {
		if (_moving) {
            if (_destPos < _parentTr.localPosition.x) {
                float nextPos = _parentTr.localPosition.x - ScrollSpeed * Time.deltaTime;

                if (nextPos < _destPos) {
                    nextPos = _destPos;
                    _moving = false;
                }

                _parentTr.localPosition = new Vector3(nextPos, 0, 0);
            }
            else {
                float nextPos = _parentTr.localPosition.x + ScrollSpeed * Time.deltaTime;

                if (nextPos > _destPos) {
                    nextPos = _destPos;
                    _moving = false;
                }

                _parentTr.localPosition = new Vector3(nextPos, 0, 0);
            }
		}
    }

    IEnumerator iDeactiveSelecting() {
        yield return new WaitForSeconds(_maxDelayToSelect);
        _canSectionSelected = false;
    }

    public void Init(SectionObj[] sectionsArr) {
        _sectionsArr = sectionsArr;
        // For four sections 500 apart this is -1500, the offset that brings the last section to
        // the origin.
        _minPos = -(_sectionsArr.Length - 1) * SpaceDistance;

        for (int i = 0; i < _sectionsArr.Length; i++) {
            _sectionsArr[i].Init(i, this);
            _sectionsArr[i].transform.parent = _parentTr;

            _sectionsArr[i].transform.localPosition = new Vector3(i * SpaceDistance, 0, 0);
        }
    }

    public void OnSectionDetouchOrMouseUp(int id) {
        // The flag is cleared by a long drag or by the timer, so a slow or dragged press does not
        // select.
        if (_canSectionSelected) {
            OnSectionSelect(id);
        }
    }
}
