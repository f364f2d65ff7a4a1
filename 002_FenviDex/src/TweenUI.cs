/*
 * Base for the UI tweens. A subclass sets tween_function in its Awake before calling base.Awake,
 * and enabling the component starts _body, which waits startdelay real seconds and then runs that
 * coroutine. Progress comes from curRate, eased by algType. When done, the subclass calls
 * FinishTween, which runs next_function, optionally deactivates the GameObject, then destroys or
 * disables this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TweenPoint
{
    public float x;
    public float y;
    public float time = 1;

    public TweenPoint(float fX, float fY, float fTime)
    {
        x = fX;
        y = fY;
        time = fTime;
    }

    public TweenPoint(Vector2 pos, float fTime)
    {
        x = pos.x;
        y = pos.y;
        time = fTime;
    }

    public Vector2 vec2
    {
        get { return new Vector2(x, y); }
    }
}

public class TweenUI : MonoBehaviour
{
    public enum Alg
    {
        Linear,
        Faster,
        Slower,
        FasterSlower,
        SlowerFaster,
    }
    public delegate void pVoidFunc();
    protected delegate IEnumerator pTweenFunc();
    protected delegate float TwRate(float rate);
    // setting
    public float duration = 1f;
    public Alg algType;
    public float startdelay;
    public float enddelay;
    public bool autoDeactivate;
    public bool autoDestory = true;
    public bool isLoop;
    public bool autoStart;
    public bool skip;
    public TweenUI.pVoidFunc next_function;
    // variables
    protected TweenUI.pTweenFunc tween_function;
    /// <summary>
    /// Indexed by (int)algType, so its order must match the order of Alg.
    /// </summary>
    protected TweenUI.TwRate[] RATE = new TwRate[]{ RateLinear, RateFaster, RateSlower, RateFasterSlower, RateSlowerFaster };
    private float _timer;

    #region local property
    /// <summary>
    /// Each read adds the frame's unscaled delta to the timer, so a coroutine that reads it twice
    /// in one pass advances it twice; skip reports 1 at once.
    /// </summary>
    protected float curRate
    {
        get
        {
            if (skip)
                return 1f;
            _timer += Time.unscaledDeltaTime;
            // Clamped to 1, and a zero or negative duration finishes at once. Example: duration 2
            // and timer 0.5 give 0.25 before easing.
            float time_rate = duration <= 0f ? 1f : Mathf.Min(1f, _timer / duration);
            return RATE[(int)algType](time_rate);
        }
    }
    #endregion
    #region alg static
    protected static float RateLinear(float rate)
    {
        return rate;
    }

    protected static float RateFaster(float rate)
    {
        return 1f - Mathf.Cos(rate * Mathf.PI * 0.5f);
    }

    protected static float RateSlower(float rate)
    {
        return Mathf.Sin(rate * Mathf.PI * 0.5f);
    }

    protected static float RateFasterSlower(float rate)
    {
        // Eases in and out: rate 0.5 gives 0.5 - cos(π/2)*0.5 = 0.5, while RateSlower at 0.5 gives
        // sin(π/4) ≈ 0.71.
        return 0.5f - Mathf.Cos(rate * Mathf.PI) * 0.5f;
    }

    protected static float RateSlowerFaster(float rate)
    {
        return 1f - Mathf.Cos(rate * Mathf.PI * 0.5f);
    }
    #endregion
    #region function
    public void BeginTween()
    {
        // Enabling a disabled component runs OnEnable, which calls back here and starts the
        // coroutine; an already enabled one starts it directly.
        if (enabled == false)
            enabled = true;
        else
            StartCoroutine(_body());
    }
    protected virtual void Awake()
    {
        // The component stays enabled only when autoStart is set; otherwise a later BeginTween or
        // enable starts it.
        enabled = autoStart;
    }

    protected void FinishTween()
    {
        if (next_function != null)
            next_function();
        if (autoDeactivate)
            gameObject.SetActive(false);
        if (autoDestory)
            GameObject.DestroyImmediate(this);
        else
            enabled = false;
    }
    protected virtual void OnEnable()
    {
        BeginTween();
    }
    protected void ResetTimer()
    {
        _timer = 0;
    }
    #endregion

    #region coroutine
    private IEnumerator _body()
    {
        _timer = 0;
        float start_time = Time.realtimeSinceStartup;

        while (start_time + startdelay > Time.realtimeSinceStartup)
            yield return null;
        if (tween_function != null)
            StartCoroutine(tween_function());
    }
    #endregion
}
