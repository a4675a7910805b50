/*
 * Moves a UI element with the pointer while keeping the grab point under it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public LayerMask layerMask;


    private Vector3 offset = Vector3.zero;
    private bool isDrag = false;

    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        SetDragObjPostion(eventData);
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        // isDrag is false here, so this call only stores the offset between the element and the
        // pointer's point on its plane.
        isDrag = false;
        SetDragObjPostion(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // isDrag is still true from OnDrag, so the final pointer position is applied once more.
        SetDragObjPostion(eventData);
    }

    private void SetDragObjPostion(PointerEventData eventData)
    {
        RectTransform rt = base.GetComponent<RectTransform>();
        Vector3 worldPoint;
        // If the screen point cannot be projected onto the rectangle's plane, the element stays
        // where it is.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out worldPoint))
        {
            if (isDrag)
                rt.position = worldPoint + offset;
            else
                offset = rt.position - worldPoint;
        }
    }
}
