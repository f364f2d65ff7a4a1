/*
 * Scales a RectTransform from scaleFrom to scaleTo with z kept at 1, stepping about every 0.033 s.
 * At the end it does one of three things: with isReverseLoop it swaps the ends and restarts, with
 * recover it returns to scaleFrom, and otherwise it holds scaleTo. It then restarts under isLoop
 * or isReverseLoop, or finishes.
 */
using UnityEngine;
using System.Collections;

public class TweenUIScale : TweenUI
{
    private Vector2 _scale_origin;
    public Vector2 scaleFrom = new Vector2(1f, 1f);
    public Vector2 scaleTo;

    public Vector2 pivot = new Vector2(0f, 0f);

    public bool isReverseLoop = false;
    public bool recover = false;

    public void ResetToOrigin()
    {
        transform.localScale = _scale_origin;
    }

    protected override void Awake()
    {
        tween_function = StartScale;
        base.Awake();
        // Captures the scale at Awake for ResetToOrigin.
        _scale_origin = transform.localScale;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    IEnumerator StartScale()
    {
        RectTransform rt = (RectTransform)transform;

        Vector2 scaleDelta = scaleTo - scaleFrom;
        while (true)
        {
            if (curRate >= 1f)
            {
                // Reversing swaps the ends in the fields themselves, so they stay swapped for the
                // next run.
                if (isReverseLoop)
                {
                    Vector2 swapScale = new Vector2(scaleFrom.x, scaleFrom.y);
                    scaleFrom = scaleTo;
                    scaleTo = swapScale;
                    scaleDelta = scaleTo - scaleFrom;

                    rt.localScale = new Vector3(scaleFrom.x, scaleFrom.y, 1f);
                }
                else if (recover)
                    rt.localScale = new Vector3(scaleFrom.x, scaleFrom.y, 1f);
                else
                    rt.localScale = new Vector3(scaleTo.x, scaleTo.y, 1f);

                yield return null;

                if (isLoop || isReverseLoop)
                    ResetTimer();
                else
                    break;

                continue;
            }
            // Example: from (1,1) to (2,2) at rate 0.5 gives (1.5,1.5).
            rt.localScale = new Vector3(scaleFrom.x + scaleDelta.x * curRate, scaleFrom.y + scaleDelta.y * curRate, 1f);
            yield return new WaitForSeconds(0.033f);
        }

        yield return new WaitForSeconds(enddelay);
        FinishTween();
    }
}
