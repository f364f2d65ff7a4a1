using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Blurs the world camera behind a popup. BlurFading puts one of these on the popup: the blur
/// fades in over FADE_TIME while the popup lives and is turned off when the popup goes away.
/// </summary>
public class BackgroundCapture : MonoBehaviour
{
    private const float FADE_TIME = 0.3f;
    private const float BLUR_SIZE = 4.0f;

    private BlurOptimized blur = null;
    private float elapsed = 0f;

    public static void BlurFading(Page page)
    {
        if (page == null || page.GetComponent<BackgroundCapture>() != null)
        {
            return;
        }
        page.gameObject.AddComponent<BackgroundCapture>();
    }

    void Start()
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            enabled = false;
            return;
        }
        blur = cam.gameObject.GetComponent<BlurOptimized>();
        if (blur == null)
        {
            blur = cam.gameObject.AddComponent<BlurOptimized>();
        }
        blur.blurShader = Bundle.single.LoadShader("MobileBlur", "Hidden/FastBlur");
        blur.downsample = 1;
        blur.blurIterations = 3;
        blur.blurSize = 0f;
        blur.enabled = true;
    }

    void Update()
    {
        if (blur == null)
        {
            return;
        }
        elapsed += Time.unscaledDeltaTime;
        blur.blurSize = Mathf.Min(1f, elapsed / FADE_TIME) * BLUR_SIZE;
    }

    void OnDestroy()
    {
        if (blur != null)
        {
            blur.enabled = false;
        }
    }
}
