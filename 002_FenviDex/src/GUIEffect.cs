using UnityEngine;

/// <summary>
/// Plays an effect on a UI object. Setting eff, sound and volume and then switching the component
/// off and on again (OnEnable) plays the effect attached to this transform and its sound once;
/// isLoop keeps the effect running until the component is switched off or destroyed.
/// </summary>
public class GUIEffect : MonoBehaviour
{
    public string eff = string.Empty;
    public string sound = string.Empty;
    public float volume = 1f;
    public bool isLoop = false;

    private EffectSys.Effect playing;

    void OnEnable()
    {
        _stop();
        if (!string.IsNullOrEmpty(eff) && EffectSys.EffManager.single != null)
        {
            playing = EffectSys.EffManager.single.Add(eff, transform, isLoop);
        }
        if (!string.IsNullOrEmpty(sound) && ContainerSys.SoundContainer.single != null)
        {
            ContainerSys.SoundContainer.single.Play(sound, volume, true);
        }
    }

    void OnDisable()
    {
        _stop();
    }

    void OnDestroy()
    {
        _stop();
    }

    private void _stop()
    {
        if (playing != null)
        {
            playing.DestroyEffect();
            playing = null;
        }
    }
}
