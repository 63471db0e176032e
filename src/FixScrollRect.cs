/*
 * Passes drag, begin-drag, end-drag and scroll events received by this object on to the assigned
 * ScrollRect, so dragging over this child still moves that scroll view. MainScroll must be set
 * before any event arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FixScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler 
{
	public ScrollRect MainScroll;
	
	public void OnBeginDrag(PointerEventData eventData)
	{              
		this.MainScroll.OnBeginDrag(eventData);
	}
	
	public void OnDrag(PointerEventData eventData)
	{                
		this.MainScroll.OnDrag(eventData);
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{           
		this.MainScroll.OnEndDrag(eventData);
	}

    public void OnScroll(PointerEventData data)
    {
        this.MainScroll.OnScroll(data);
    }
}
