/*
 * Animates three looping slash marks on a minimap marker. Update advances one shared timer by
 * unscaled time and wraps it every 0.3 s. Each slash reads that timer shifted 0.1 s per index, so
 * the three run a third of a cycle apart. Within a cycle a slash narrows to zero width while
 * easing from 0.3 to 1.2 high.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Proto;
using JDict;

public class GuildWarMiniMapEnemyPoint : MonoBehaviour
{
    static float E_H = 1.2f;
    static float S_W = 0.3f;

    static float TIME_GAP = 0.1f;
    static float TIME_LIFE = 0.3f;
    static float TIME_LIMIT = TIME_GAP * 3f;

    public RawImage[] raw;
    public Transform[] trSlash;
    float elapsedSlash = 0f;
    float[] lastElapsed = { 1f, 1f, 1f };
    float lastEulerZ = 45f;

    void _UpdateSlash(int idx)
    {
        float _elapsed = elapsedSlash + (idx * TIME_GAP);
        if (_elapsed > TIME_LIMIT) _elapsed -= TIME_LIMIT;

        float rate = Mathf.Min(1.0f, _elapsed / TIME_LIFE);
        float rate_ = 1f - Mathf.Cos(rate * Mathf.PI * 0.5f);

        trSlash[idx].localScale = new Vector3(S_W * (1f - rate), Mathf.Lerp(S_W, E_H, rate_), 1f);
        // A lower rate than last frame means this slash's cycle wrapped, so it gets a new random
        // angle; starting lastElapsed at 1 turns every slash on its first frame.
        if (rate < lastElapsed[idx])
        {
            lastEulerZ += UnityEngine.Random.Range(30f, 120f);
            trSlash[idx].localEulerAngles = new Vector3(0f, 0f, lastEulerZ);
        }
        lastElapsed[idx] = rate;
    }

    void Start()
    {
        raw[0].color = new Color(1f, 0.4f, 1f, 1f);
        raw[1].color = new Color(1f, 0.4f, 0.0f, 1f);
        raw[2].color = new Color(0f, 0.4f, 1f, 1f);
    }

    void Update()
    {
        elapsedSlash += Time.unscaledDeltaTime;
        if (elapsedSlash > TIME_LIMIT) elapsedSlash -= TIME_LIMIT;

        for(int i = 0;i < 3;i++)
        {
            _UpdateSlash(i);
        }
    }
}
