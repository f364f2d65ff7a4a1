/*
 * Invokes callBackFunc repeatedly while the pointer is held down on this object, at most once per
 * frame and only after more than interval seconds of game time (Time.time) since the last call.
 * Pressing starts the clock, so the first call comes one interval after the press rather than at
 * it. Releasing or leaving the object stops the repeats.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class RepeatButton : MonoBehaviour,IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,IPointerExitHandler
{
    private bool isPressDown = false;
    public float interval = 0.1f;
    public UnityEvent callBackFunc = new UnityEvent();
    float LastInvokeTime;

    void Start()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressDown = true;
        LastInvokeTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPressDown = false;
    }

    void Update () 
    {
	    UpdateLogic();
	}

    void UpdateLogic()
    {
        if (isPressDown)
        {
            float curTime = Time.time;
            if (curTime - LastInvokeTime > interval)
            {
                callBackFunc.Invoke();
                // Resetting to the current time means a long frame gives one call, not a catch-up
                // burst.
                LastInvokeTime = Time.time;
            }
        }
    }
}
