/*
 * Fades alpha on whichever of CanvasGroup, Image, Text and RawImage sit on the same object. Reads
 * come from the first one found in that order, and writes go to all of them. StartAlpha steps
 * about every 0.033 s and, with isLoop, swaps the ends to ping-pong; end stops looping and
 * finishes early.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TweenUIAlpha : TweenUI
{
    /// <summary>
    /// A negative value means start from the current alpha. StartAlpha overwrites it then, so later
    /// runs reuse that stored value.
    /// </summary>
    public float alphaFrom = -1f;
    public float alphaTo = 0f;

    private float ui_alpha
    {
        get
        {
            if (canvas)
                return canvas.alpha;
            else if (img)
                return img.color.a;
            else if (text)
                return text.color.a;
            else if (raw)
                return raw.color.a;
            return 0f;
        }
        set
        {
            if (canvas)
                canvas.alpha = value;
            if (img)
                img.color = new Color(img.color.r, img.color.g, img.color.b, value);
            if (text)
                text.color = new Color(text.color.r, text.color.g, text.color.b, value);
            if (raw)
                raw.color = new Color(raw.color.r, raw.color.g, raw.color.b, value);
        }
    }
    private CanvasGroup canvas;
    private Image img;
    private Text text;
    private RawImage raw;

    protected override void Awake()
    {
        canvas = GetComponent<CanvasGroup>();
        img = GetComponent<Image>();
        text = GetComponent<Text>();
        raw = GetComponent<RawImage>();
        tween_function = StartAlpha;
        base.Awake();
    }

    private void swap()
    {
        float tmp = alphaFrom;
        alphaFrom = alphaTo;
        alphaTo = tmp;
    }

    public void end(float rate)
    {
        isLoop = false;
        FinishTween();
        // The alpha is written after FinishTween, so the given value is what stays on the UI.
        ui_alpha = rate;
    }

    private IEnumerator StartAlpha()
    {
        if (alphaFrom < 0f)
            alphaFrom = ui_alpha;

        ResetTimer();
        while (true)
        {
            // Example: from 0.2 to 1 at rate 0.5 gives 0.6. The check below reads curRate again,
            // which advances the timer a second time.
            ui_alpha = alphaFrom + (alphaTo - alphaFrom) * curRate;
            if (curRate >= 1f)
            {
                if (isLoop)
                {
                    ResetTimer();
                    swap();
                    ui_alpha = alphaFrom;
                }
                else
                    break;
            }
            yield return new WaitForSeconds(0.033f);
        }
        yield return new WaitForSeconds(enddelay);
        FinishTween();
    }
}
