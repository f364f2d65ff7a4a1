using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dice roll of the dimension draw. The page fills texReward with up to ten icon names and
/// switches this object on; the dice then roll for rollTime seconds (unscaled), show one reward icon
/// per face, set show_popup, which lets the page open the reward popup, and switch themselves off.
/// </summary>
public class DiceShow : MonoBehaviour
{
    public static List<string> texReward = new List<string>();
    public static bool show_popup = false;

    public float rollTime = 1.5f;
    public float spinSpeed = 720f;
    public Image[] faces;

    void OnEnable()
    {
        show_popup = false;
        StartCoroutine(_roll());
    }

    IEnumerator _roll()
    {
        Image[] imgs = (faces != null && faces.Length > 0) ? faces : GetComponentsInChildren<Image>(true);
        for (int i = 0; i < imgs.Length; ++i)
        {
            bool has = i < texReward.Count;
            imgs[i].gameObject.SetActive(has);
            if (has) ContainerSys.TexContainer.single.SetSprite(texReward[i], imgs[i]);
        }

        float elapsed = 0f;
        while (elapsed < rollTime)
        {
            elapsed += Time.unscaledDeltaTime;
            transform.localEulerAngles = new Vector3(0f, 0f, (elapsed * spinSpeed) % 360f);
            yield return null;
        }
        transform.localEulerAngles = Vector3.zero;

        show_popup = true;
        gameObject.SetActive(false);
    }
}
