/*
 * Holds one buff on a unit view. OnAdd looks up its config, attaches the buff's visual effect to
 * the unit model, stores level, stack and timing, and applies the stat elements to the unit.
 * OnRemove drops the visual effect and, unless onlyEff is set, runs the same element pass again.
 * isOverTime tests expiry against a given time.
 */
using System.Collections.Generic;
using EffectSys;
using FastBuf;
using JDict;
using UnityEngine;
using UtilSys;


public class JDRBuffView
{
 
    public float timeToStart;
    
    public float timeLength;
    
    public byte lv = 1;

    public byte curStack = 1;

    public bool show_icon;

    public MagicEffect_config info;

    public List<MagicEffectInfo> listEffectElt = new List<MagicEffectInfo>();

    public void OnAdd(JDRUnitView unit, int typeId, byte lv, byte curStack, float timeLength, bool show_icon, float timeAdd)
    {
        timeToStart = timeAdd;
        //此方法回应针对对象，先切换数据对象比凡调用较妥
        ownerUnit = unit;
        // The perfect stun entry comes straight from ConfigMgrHelper when its ID matches; any
        // other id is looked up in the config table. A missing config returns before level, stack,
        // timing and elements are set.
        info = (typeId == (short)ConfigMgrHelper.perfectStunEff.ID ? ConfigMgrHelper.perfectStunEff : ConfigMgr.getInstance().getByEntry<MagicEffect_config>(typeId));
        if (null == info)
            return;
        
        var nameBuf = STR.Get(info.Effect);
        // An empty name or "none" means no visual effect, which leaves uidEff at -1 so OnRemove
        // skips the removal.
        if (!string.IsNullOrEmpty(nameBuf)&&nameBuf!="none")
        {
            var eff = EffectSys.EffManager.single.Add(nameBuf, ownerUnit.GetModelTransform(), false);
            if (eff)
            {
                uidEff = eff.uid;
            }
        }

        if (info.EffType1 == 102)
            ownerUnit.ShieldRate = 1f;
        this.lv         = lv;
        this.curStack   = curStack;
        this.timeLength = timeLength;
        this.show_icon  = show_icon;

        listEffectElt = ConfigMgrHelper.GetMagicEffectInfo(info);
        _CalcBuff();
    }

    private int uidEff = -1; 

    private JDRUnitView ownerUnit;

    private void _CalcBuff()
    {
        foreach (var elt in listEffectElt)
        {
            // Only these six element types are passed to the unit, together with the current stack
            // count.
            if (elt.m_byType == (byte)EMagicEffectType.eFallen 
                || elt.m_byType == (byte)EMagicEffectType.eSilent
                || elt.m_byType == (byte)EMagicEffectType.eProtectSetAttack
                || elt.m_byType == (byte)EMagicEffectType.eProtectCure
                || elt.m_byType == (byte)EMagicEffectType.eSmiteSetAttack
                || elt.m_byType == (byte)EMagicEffectType.eSuckSetAttack
                )
                ownerUnit.CalcBuffElt(elt.m_byType, curStack);
        }
    }

    public void OnRemove(bool onlyEff=false)
    {
        if (uidEff!=-1)
            EffectSys.EffManager.single.RemoveEff(uidEff);

        if (!onlyEff) _CalcBuff();
    }

    //是否过期
    public bool isOverTime(float timeNow)
    {
        // A length of 0 or less never expires; with start 10 and length 5, the buff is over only
        // once timeNow passes 15.
        return timeLength > 0f && timeToStart + timeLength < timeNow;
    }
}
