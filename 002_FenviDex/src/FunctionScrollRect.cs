/*
 * ScrollRect that runs its normal end-drag handling first, then calls end_drag_func if one is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FunctionScrollRect : ScrollRect
{
    public delegate void pVoidFunc();
    public pVoidFunc end_drag_func;

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        if(end_drag_func != null)
        {
            end_drag_func();
        }
    }
}
