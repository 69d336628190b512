/*
 * Receives begin-drag, drag and end-drag events on its object and only writes a log message for
 * each.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class UiSliderLevels : MonoBehaviour
    , IBeginDragHandler
    , IDragHandler
    , IEndDragHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("BeginDrag");
        
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("OnDrag");
        
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("EndDrag");
    }
}
