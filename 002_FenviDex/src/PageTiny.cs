/*
 * Base for small pop-up pages that fade and scale in on Awake and fade and scale out through Hide.
 * Awake adds a CanvasGroup and records the page's direct children. Both animation coroutines drive
 * that group's alpha on unscaled time and apply the same scale curve to each recorded child. Show
 * and Hide stop running coroutines before starting their own. If the object is disabled
 * mid-animation, OnDisable jumps to the end state: fully shown, or a finished hide that removes
 * the top page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PageTiny : Page {

    /// <summary>
    /// Scale curve: children start at 0.95, reach 1.02 at the midpoint and settle at 1.
    /// </summary>
    const float SCALE_MAX = 1.02f;
    const float SCALE_START = 0.95f;
    const float SHOW_TIME = 0.25f;
    const float HIDE_TIME = 0.25f;

    /// <summary>
    /// True while either coroutine runs; OnDisable acts only then.
    /// </summary>
    bool _isAnimating = false;
    bool _isShow = false;

    protected CanvasGroup canvas_group;
    List<Transform> trChild = new List<Transform>();

    public float canvasGroupAlpha
    {
        get
        {
            return canvas_group.alpha;
        }
    }
    public bool isAnimation
    {
        get
        {
            return _isAnimating;
        }
    }

    public override void ExcuteCommand(string cmd)
    {
        base.ExcuteCommand(cmd);
    }

    public virtual void Hide(bool destroy = false)
    {
        if (destroy)
        {
            hiding = true;
        }
        // Raycasts are turned off right away, so the page takes no clicks while it hides.
        raycaster.enabled = false;
        StopAllCoroutines();
        StartCoroutine(_tinyHide(destroy));
    }


    public override void InterpretOption(string opt)
    { }


    public virtual void Show()
    {
        StopAllCoroutines();
        StartCoroutine(_tinyShow());
    }


    public override void UpdateFocus()
    { }


    protected override void Awake()
    {
        tiny_size = true;
        finish_tiny_hide = false;
        base.Awake();
        ShowConmonFrame(true);
        // Starts transparent; the Show call at the end of Awake fades it in.
        canvas_group = gameObject.AddComponent<CanvasGroup>();
        canvas_group.alpha = 0;
        // Only direct children are recorded and scaled.
        for (int i = 0; i < transform.childCount; i++)
        {
            trChild.Add(transform.GetChild(i));
        }

        Show();
    }

    protected override void Start()
    {
        base.Start();
    }

    void OnDisable()
    {
        if (false == _isAnimating)
        {
            return;
        }

        _isAnimating = false;
        // Interrupted show: snap the children to full size and make the page opaque.
        if (_isShow)
        {
            foreach (var tr in trChild)
            {
                tr.localScale = Vector3.one;
            }
            canvas_group.alpha = 1f;
        }
        else
        {
            // Interrupted hide: mark it finished and remove the top page.
            finish_tiny_hide = true;
            PageMgr.RemoveTop();
        }
    }

    IEnumerator _tinyHide(bool destroy)
    {
        _isShow = false;
        _isAnimating = true;
        float rate = canvas_group.alpha;
        while (rate > 0f)
        {
            // Rate falls from the current alpha by 1/HIDE_TIME per second, so a full hide from
            // alpha 1 takes 0.25 s.
            rate = Mathf.Max(0, rate - Time.unscaledDeltaTime / HIDE_TIME);
            canvas_group.alpha = rate;

            float scale = 1f;
            if (rate < 0.5f)
            {
                // For rate 0 to 0.5 the sine rises from 0 to 1, so scale goes 0.95 to 1.02; from
                // 0.5 to 1 the cosine term goes from 0 to -1, so scale goes 1.02 to 1.0.
                scale = SCALE_START + Mathf.Sin(rate * Mathf.PI) * (SCALE_MAX - SCALE_START);
            }
            else
            {
                scale = SCALE_MAX + (Mathf.Cos((rate - 0.5f) * 2 * Mathf.PI) * 0.5f - 0.5f) * (SCALE_MAX - 1);
            }

            foreach (var tr in trChild)
            {
                tr.localScale = Vector3.one * scale;
            }

            if (destroy)
            {
                // Set on the frame rate reaches 0, before the object is destroyed.
                if (rate == 0)
                {
                    finish_tiny_hide = true;
                }
            }

            yield return null;
        }

        _isAnimating = false;
        if (destroy)
            Destroy(gameObject);
        else
            gameObject.SetActive(false);
    }


    IEnumerator _tinyShow()
    {
        _isShow = true;
        _isAnimating = true;
        float rate = 0f;
        while (rate < 1f)
        {
            rate = Mathf.Min(1f, rate + Time.unscaledDeltaTime / SHOW_TIME);
            // Alpha runs 20% ahead of rate and reaches 1 when rate is about 0.83.
            canvas_group.alpha = Mathf.Min(1f, rate * 1.2f);

            float scale = 1f;
            if (rate < 0.5f)
            {
                scale = SCALE_START + Mathf.Sin(rate * Mathf.PI) * (SCALE_MAX - SCALE_START);
            }
            else
            {
                scale = SCALE_MAX + (Mathf.Cos((rate - 0.5f) * 2 * Mathf.PI) * 0.5f - 0.5f) * (SCALE_MAX - 1);
            }

            foreach (var tr in trChild)
            {
                tr.localScale = Vector3.one * scale;
            }

            yield return null;
        }

        _isAnimating = false;
    }
}
