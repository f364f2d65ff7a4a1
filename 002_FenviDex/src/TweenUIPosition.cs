/*
 * Moves a RectTransform's anchored position through a list of points, easing each leg by curRate
 * from where the last one ended. Points come from posList, copied in on every enable, or from Add;
 * with no points the tween does not start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TweenUIPosition : TweenUI
{
    private List<TweenPoint> twPosList = new List<TweenPoint>();
    private Vector2 _pos_origin;
    private RectTransform _rect;

    // List of Position and time to go to the next stop
    public TweenPoint[] posList;    

    public void Add(TweenPoint pt)
    {
        twPosList.Add(pt);
    }

    public void ResetToOrigin()
    {
        if (_rect != null)
            ((RectTransform)transform).anchoredPosition = _pos_origin;
    }

    protected override void Awake()
    {
        tween_function = StartMove;
        _rect = ((RectTransform)transform);
        _pos_origin = _rect.anchoredPosition;
        base.Awake();
    }

    protected override void OnEnable()
    {
        if (posList != null && posList.Length > 0)
        {
            twPosList.Clear();

            foreach (TweenPoint pt in posList)
                twPosList.Add(pt);
        }
        if (twPosList.Count <= 0)
            return;

        base.OnEnable();
    }

    IEnumerator StartMove()
    {
        Vector2 from_pos = new Vector2(_rect.anchoredPosition.x, _rect.anchoredPosition.y);
        if (twPosList.Count > 0)
            duration = (twPosList[0].time > 0f) ? twPosList[0].time : 1f;

        int idx = 0;
        while (idx < twPosList.Count)
        {
            _rect.anchoredPosition = from_pos + (twPosList[idx].vec2 - from_pos) * curRate;
            if (curRate >= 1f)
            {
                ResetTimer();
                _rect.anchoredPosition = twPosList[idx].vec2;
                from_pos = _rect.anchoredPosition;

                // Each point's time sets the length of the leg after it, and the first point's
                // time also times the first leg. Example: A with 2 and B with 3 take 2 s to A and
                // 2 s on to B; with isLoop, the leg back to A takes 3 s. A zero time makes the
                // next leg jump in one frame.
                duration = Mathf.Max(0f, twPosList[idx].time);
                idx++;

                if (isLoop && idx >= twPosList.Count)
                    idx = 0;
                yield return null;
            }
            else
                yield return null;
        }
        yield return new WaitForSeconds(enddelay);
        FinishTween();
    }
}
