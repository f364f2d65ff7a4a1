/*
 * Plays the opening book sequence from the elapsed time it accumulates. After TIME_BLOOM it plays
 * a sound once and pulses the bloom threshold before switching bloom off. Over the whole sequence
 * it eases the book's tilt and scale, and pulses the blur size until disabling it. It turns each
 * page at the cumulative times built from timeNext.
 */
using UnityEngine;

public class BookPageMgr : MonoBehaviour
{
    static float TIME_BLOOM = 6.9f;
    static float FADE_BLOOM = 1.2f;

    public FastBloom bloom;
    public BlurFade blur;

    public BookPage[] pages;
    public float[] timeNext;

    float elapsed;
    int idx;
    float timeEnd = 0;
    bool evtCung = true;

    public BookPageMgr()
    {
    }

    void Awake()
    {
        // Turns per-page durations into cumulative times: [1, 2, 1.5] becomes [1, 3, 4.5], and
        // timeEnd ends up as their sum, 4.5.
        for (int i = 0; i < timeNext.Length; ++i)
        {
            timeEnd += timeNext[i];
            timeNext[i] = timeEnd;
        }

        int j = 0;
        foreach (var p in pages)
        {
            // Earlier pages get a higher render queue (with 3 pages, page 0 gets +3 and page 2
            // gets +1), so they draw over the ones after them.
            p.GetComponent<Renderer>().material.renderQueue += (pages.Length - j);
            ++j;
        }
    }

    void Start()
    {
        blur.enabled = (Info.QualityOfShadow >= 2);
    }

    void Update()
    {
        elapsed += Time.deltaTime;

        // bloom off
        if (elapsed > TIME_BLOOM)
        {
            if (evtCung)
            {
                // The sound plays 0.25 s after TIME_BLOOM, and clearing evtCung keeps it from
                // playing again.
                if (elapsed > TIME_BLOOM + 0.25f)
                {
                    evtCung = false;
                    ContainerSys.SoundContainer.single.Play("cungbig");
                }
            }

            // Over FADE_BLOOM seconds the sine rises and falls, so the threshold goes from 1 down
            // to 0 at the midpoint and back to 1. Bloom is re-enabled during the fade only when
            // QualityOfShadow is above 0.
            float fade = Mathf.Min(1f, (elapsed - TIME_BLOOM) / FADE_BLOOM);
            float sin = Mathf.Sin(fade * Mathf.PI);
            bloom.threshhold = Mathf.Max(0f, 1f - sin);
            if (fade >= 1.0f)
            {
                if (bloom.enabled)
                {
                    bloom.enabled = false;
                }
            }
            else
            {
                if (!bloom.enabled && Info.QualityOfShadow > 0)
                {
                    bloom.enabled = true;
                }
            }
        }

        float perc;

        perc = Mathf.Min(1f, elapsed / timeEnd);
        // Cosine ease from 0 to 1 over timeEnd: tilt moves from -10 to -2 degrees and scale from
        // 2.2 to 2.07.
        float cos = 0.5f - Mathf.Cos(perc * Mathf.PI) * 0.5f;
        transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(-10f, -2f, cos));
        transform.localScale = Vector3.one * Mathf.Lerp(2.2f, 2.07f, cos);

        if (blur.enabled)
        {
            perc = Mathf.Min(1f, elapsed / (timeEnd + 1.6f));
            // cos(3πp) goes 1, -1, 1, -1 as p runs to 1, so the blur size pulses from 5 to 0 one
            // and a half times before the blur is disabled.
            float cosS = Mathf.Cos(perc * 3f * Mathf.PI) * 0.5f + 0.5f;
            if (elapsed >= timeEnd + 1.6f)
            {
                blur.enabled = false;
            }
            else
            {
                blur.blurSize = cosS * 5f;
            }
        }

        // Indexes pages with timeNext positions, so pages needs at least as many entries as
        // timeNext.
        if (idx > timeNext.Length - 1) return;

        if (elapsed < timeNext[idx]) return;

        pages[idx].NextPage();

        ++idx;

        // Shows the following page, which is already in place when the current page turns away.
        if (idx < pages.Length)
        {
            pages[idx].gameObject.SetActive(true);
        }
    }
}
