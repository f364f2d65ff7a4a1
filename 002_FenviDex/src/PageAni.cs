/*
 * Base for keyframed page animations. A subclass hands its key array to _register_key in Awake,
 * which stores each key's length to the next key and timeMax from the last key. Set then calls
 * GetRate, which moves a cached index to the key segment holding the elapsed time and returns the
 * eased progress within it; last_idx is left pointing at the segment's start key for the subclass
 * to blend from.
 */
using UnityEngine;

public abstract class PageAni : MonoBehaviour
{
    public class Key
    {
        public PageAni.Alg alg;

        public float time;

        private float timeLen;

        public float GetTimeLength()
        {
            return timeLen;
        }

        /// <summary>
        /// Gives the length of the segment that starts at this key; the last key never gets one and
        /// keeps 0.
        /// </summary>
        public void SetNextTime(float timeNext)
        {
            timeLen = timeNext - time;
        }
    }

    public enum Alg
    {
        Linear = 0,
        Faster = 1,
        Slower = 2,
        FasterSlower = 3
    }

    protected delegate float SpdRate(float rate);

    public string group_name = "unknwon";

    public bool auto_deactivate;

    [HideInInspector]
    public float timeMax;

    protected int last_idx;

    protected PageAni.Key[] search_key;

    /// <summary>
    /// Indexed by the Alg value, so this order must match the enum.
    /// </summary>
    protected PageAni.SpdRate[] RATE = new PageAni.SpdRate[4]
    {
        RateLinear,
        RateFaster,
        RateSlower,
        RateFasterSlower
    };

    /// <summary>
    /// Eases in: 0 to 1, slow at first; at 0.5 it gives about 0.29.
    /// </summary>
    protected static float RateFaster(float rate)
    {
        return 1f - Mathf.Cos(rate * Mathf.PI / 2f);
    }

    /// <summary>
    /// Eases in and out; 0 to 1 with 0.5 at the midpoint.
    /// </summary>
    protected static float RateFasterSlower(float rate)
    {
        return 0.5f - Mathf.Cos(rate * Mathf.PI) * 0.5f;
    }

    protected static float RateLinear(float rate)
    {
        return rate;
    }

    /// <summary>
    /// Eases out: 0 to 1, fast at first; at 0.5 it gives about 0.71.
    /// </summary>
    protected static float RateSlower(float rate)
    {
        return Mathf.Sin(rate * Mathf.PI / 2f);
    }

    /// <summary>
    /// Keys must be in ascending time order. An empty or null array destroys the component. The
    /// last key's time becomes timeMax.
    /// </summary>
    protected void _register_key(PageAni.Key[] keyTo)
    {
        search_key = keyTo;
        if (keyTo == null || keyTo.Length == 0)
        {
            UnityEngine.Object.Destroy(this);
            return;
        }
        for (int i = 0; i < search_key.Length - 1; i++)
        {
            search_key[i].SetNextTime(search_key[i + 1].time);
        }
        timeMax = search_key[search_key.Length - 1].time;
    }

    /// <summary>
    /// Walks last_idx back while elapsed is before its key and forward while past the next key, so
    /// steady playback costs little. Before the first key or at or after the last key the rate is 0
    /// and linear. Keys at 0, 1 and 3 with elapsed 2 stop at index 1, rate (2-1)/2 = 0.5, eased by
    /// key 2's alg.
    /// </summary>
    protected float GetRate(float elapsed)
    {
        float rate = 0f;
        PageAni.Alg alg = PageAni.Alg.Linear;
        while (true)
        {
            float keyTime = search_key[last_idx].time;
            if (elapsed < keyTime)
            {
                if (last_idx == 0)
                {
                    break;
                }
                last_idx--;
                continue;
            }
            if (last_idx == search_key.Length - 1)
            {
                break;
            }
            if (elapsed < search_key[last_idx + 1].time)
            {
                rate = (elapsed - keyTime) / search_key[last_idx].GetTimeLength();
                // The easing of a segment comes from its end key, not its start key.
                alg = search_key[last_idx + 1].alg;
                break;
            }
            last_idx++;
        }
        return RATE[(int)alg](rate);
    }

    public abstract void Set(float elapsed);

    protected abstract void Awake();
}
