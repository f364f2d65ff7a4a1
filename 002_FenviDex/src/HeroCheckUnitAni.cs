/*
 * Drives a unit model's legacy Animation component from a few named poses, falling back to the
 * lobby pose whenever nothing is playing. InitAni stores the Animation component, default clip
 * name and unit id; until it runs, Update does nothing and PlayAni looks up unit id -1. PlayAni
 * builds the clip name from the unit config's Res plus a pose suffix. It then sets weapon and
 * weapon-effect visibility from the config's exclusion lists. Finally it cross-fades, unless that
 * clip is already playing or a running idle clip should be allowed to finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class HeroCheckUnitAni : MonoBehaviour
{
    /// <summary>
    /// Each value except none indexes animName, so normal maps to the "lobby" suffix, step to
    /// "step" and idle to "idle".
    /// </summary>
    public enum AniType { none = -1, normal, step, idle }

    private Animation _ani;
    private string _defaultClipName;
    private int _unitId = -1;

    /// <summary>
    /// Suffixes appended to the unit's Res name in AniType order; they are also matched against the
    /// config's NoWeaponAni and NoEffectAni entries.
    /// </summary>
    string[] animName = new string[] { "lobby", "step", "idle" };

    public void InitAni(string defaultAni,int unitId)
    {
        _ani = this.gameObject.GetComponent<Animation>();
        _defaultClipName = defaultAni;
        _unitId = unitId;
    }
    
	void Start () {
	
	}

    void Update()
    {
        // Re-queues the normal (lobby) pose each time the Animation stops, which keeps the model
        // looping without outside calls.
        if (_ani && !_ani.isPlaying)
        {
            PlayAni(AniType.normal);
        }
    }

    public void PlayAni(AniType t)
    {
        var go = this.gameObject;
        int unitId = this._unitId;
        bool blendAnim = true;
        // For example, Res "hero01" with AniType.step gives "hero01_step".
        string playAniName = this.GetUnitAniResName(t, unitId);

        SetWeaponAndEffShowStateBeforePlayAni(t);
        Animation aniComp = go.GetComponent<Animation>();
        string curPlay = GetCurrentPlayingAniClip2Name(go);
        if (aniComp.IsPlaying(playAniName))
        {
            return;
        }
        // When an idle clip is running and normal is requested, the call returns so the idle can
        // finish; Update asks for normal again once playback stops.
        if (curPlay.Equals(animName[(int)AniType.idle])
            && t == AniType.normal)
        {
            if (go != null && aniComp.isPlaying)
            {
                return;
            }
        }

        if (go != null)
        {
            if (blendAnim)
            {
                aniComp.CrossFade(playAniName);
            }
            else
            {
                aniComp.Play(playAniName);
            }

        }
    }

    public string GetUnitAniResName(AniType t, int unitId)
    {
        string resName = string.Empty;
        FastBuf.Unit_config unitInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(unitId);
        resName = unitInfo.Res;

        string str =  resName + "_" + animName[(int)t];

        return str;
    }
    

    /// <summary>
    /// Scans every state and keeps the last playing one in enumeration order, so while clips blend
    /// the result is whichever comes last; returns empty when none play.
    /// </summary>
    public string GetCurrentPlayingAniClip(GameObject go)
    {
        string curPlayAni = string.Empty;
        var anim = go.GetComponent<Animation>();
        foreach (AnimationState state in anim)
        {
            if (anim.IsPlaying(state.name))
            {
                curPlayAni = state.name;
            }
        }
        return curPlayAni;
    }

    public string GetCurrentPlayingAniClip2Name(GameObject go)
    {
        string curPlayAni = string.Empty;
        Animation anim = go.GetComponent<Animation>();
        if (anim.isPlaying)
        {
            string resStr = GetCurrentPlayingAniClip(go);
            // The second piece parsed from the clip name with '_' is taken as the pose, e.g.
            // "hero01_idle" gives "idle".
            List<string> strList = StrParser.ParseDecStringListEx(resStr, '_');
            curPlayAni = strList[1];
        }
        return curPlayAni;
    }

    public void SetWeaponAndEffShowStateBeforePlayAni(AniType t)
    {
        // Unit ids of zero or below leave weapon and effect visibility untouched.
        if(this._unitId <= 0)
        {
            return;
        }
        FastBuf.Unit_config unitInfo = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(this._unitId);
        if (unitInfo != null)
        {
            // NoWeaponAni is a '|'-separated list of pose suffixes; the weapon is hidden if the
            // requested pose is listed, and shown otherwise, including when the list is empty.
            if (unitInfo.NoWeaponAni != null && !unitInfo.NoWeaponAni.Equals(string.Empty))
            {
                List<string> noAniNames = StrParser.ParseDecStringListEx(unitInfo.NoWeaponAni, '|');
                bool showWeapon = true;
                string curAniName = animName[(int)t];
                for (int i = 0; i < noAniNames.Count; i++)
                {
                    if (curAniName.Equals(noAniNames[i]))
                    {
                        showWeapon = false;
                        break;
                    }
                }
                ShowWeapon(showWeapon, this.gameObject);
            }
            else
            {
                ShowWeapon(true, this.gameObject);
            }

            // Unlike the weapon, an empty NoEffectAni leaves the effect state as it was rather
            // than forcing it on.
            if (unitInfo.NoEffectAni != null && !unitInfo.NoEffectAni.Equals(string.Empty))
            {
                List<string> noAniNames = StrParser.ParseDecStringListEx(unitInfo.NoEffectAni, '|');
                bool showWeaponEff = true;
                string curAniName = animName[(int)t];
                for (int i = 0; i < noAniNames.Count; i++)
                {
                    if (curAniName.Equals(noAniNames[i]))
                    {
                        showWeaponEff = false;
                        break;
                    }
                }
                ShowWeaponEff(showWeaponEff, this.gameObject);
            }
        }
        else
        {
            ShowWeapon(true, this.gameObject);
            ShowWeaponEff(true, this.gameObject);
        }
    }
    /// <summary>
    /// Both show helpers quietly do nothing when the object or its UnitWeaponChanger is missing.
    /// </summary>
    public void ShowWeaponEff(bool bShow, GameObject goObj)
    {
        if (goObj == null)
        {
            return;
        }
        UnitWeaponChanger comp = goObj.GetComponent<UnitWeaponChanger>();
        if (comp == null)
        {
            return;
        }
        comp.ShowWeaponEff(bShow);
    }
    public void ShowWeapon(bool bShow, GameObject goObj)
    {
        if (goObj == null)
        {
            return;
        }
        UnitWeaponChanger comp = goObj.GetComponent<UnitWeaponChanger>();
        if (comp == null)
        {
            return;
        }
        comp.ShowWeapon(bShow);
    }
}
