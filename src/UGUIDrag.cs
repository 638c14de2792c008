/*
 * Lets an object follow the pointer and tells listeners when a drag begins and ends. OnBeginDrag
 * records the start position before OnPrevBeginDragAction fires, so a listener can later call
 * BackPosition to snap the object back. OnDrag keeps the object's own z.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action<UGUIDrag, PointerEventData> OnPrevBeginDragAction;
    public event Action<UGUIDrag, PointerEventData> OnEndDragAction;
    private Vector3 startPosition;

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = transform.position;
        if (OnPrevBeginDragAction != null)
        {
            OnPrevBeginDragAction(this, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = new Vector3(eventData.position.x, eventData.position.y, transform.position.z);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this, eventData);
        }
    }

    public void BackPosition()
    {
        transform.position = startPosition;
    }
}
