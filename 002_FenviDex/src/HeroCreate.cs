using UnityEngine;
using FastBuf;

/// <summary>
/// One hero model on the account-creation page: it knows its Unit_config and plays the model's
/// clips, named "&lt;Res&gt;_idle" and "&lt;Res&gt;_lobby" as everywhere else (see
/// HeroCheckCameraAction), which it takes from AniContainer when it is set up.
/// </summary>
public class HeroCreate : MonoBehaviour
{
    public Unit_config Info { get; private set; }

    Animation anim;

    public void Init(Unit_config info)
    {
        Info = info;
        anim = GetComponent<Animation>();
        if (anim == null)
            anim = gameObject.AddComponent<Animation>();
        foreach (PageCreateAccount.HeroAniEnum e in new[] { PageCreateAccount.HeroAniEnum.Idle, PageCreateAccount.HeroAniEnum.Lobby })
        {
            string clipName = ClipName(e);
            if (anim.GetClip(clipName) != null)
                continue;
            AnimationClip clip = ContainerSys.AniContainer.single.GetAnimation(clipName);
            if (clip != null)
                anim.AddClip(clip, clipName);
        }
    }

    string ClipName(PageCreateAccount.HeroAniEnum e)
    {
        return Info.Res + "_" + (e == PageCreateAccount.HeroAniEnum.Idle ? "idle" : "lobby");
    }

    /// <summary>Plays the clip now.</summary>
    public void PlayAni(PageCreateAccount.HeroAniEnum e)
    {
        if (anim != null)
            anim.Play(ClipName(e));
    }

    /// <summary>Plays the clip once the current one has ended.</summary>
    public void PlayFadeAni(PageCreateAccount.HeroAniEnum e)
    {
        if (anim != null)
            anim.PlayQueued(ClipName(e));
    }

    public void StopAni()
    {
        if (anim != null)
            anim.Stop();
    }

    /// <summary>The string-table key of the hero's description.</summary>
    public string GetHeroDesc()
    {
        return Info.Desc;
    }
}
