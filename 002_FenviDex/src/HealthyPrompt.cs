/*
 * Plays a fade-in and fade-out of a prompt image at start, then loads the Introduce scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HealthyPrompt : MonoBehaviour {
    public GameObject objBoard;

    public Image imgHealthyPrompt;
    float fRateIn;
    const float fSpeed = 0.5F;

    void Awake()
    {
        fRateIn = 0;
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        if (imgHealthyPrompt != null)
        {
            while (fRateIn < 1)
            {
                // Alpha changes by 0.5 per unscaled second, so each half of the fade takes about
                // two seconds regardless of Time.timeScale. A missing image skips straight to the
                // scene load.
                fRateIn += Time.unscaledDeltaTime * fSpeed;
                imgHealthyPrompt.color = new Color(1, 1, 1, fRateIn);
                if (fRateIn >= 1)
                    break;
                yield return null;
            }

            while (fRateIn > 0)
            {
                fRateIn -= Time.unscaledDeltaTime * fSpeed;
                imgHealthyPrompt.color = new Color(1, 1, 1, fRateIn);

                if (fRateIn <= 0)
                    break;
                yield return null;
            }
        }

        yield return null;
        UnityEngine.Application.LoadLevel("Introduce");
    }
}
