/*
 * Plays one skill's animation event for a unit in the world view. Init maps the skill ID to a
 * skill type and picks an event key, either from config or from a built-in default. It then looks
 * up the event, records the start time from the view's EventKeytime and passes OnSkillAnimFinish
 * to the unit view as the finish callback. Tick, SetAniPos, GetAniPos and ReverseAni all measure
 * event time against timeStartEvt, and Tick and ReverseAni share the idxEvtKey cursor. OnSkillEnd
 * clears curEvent so the unit view is told of the end once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using EventSys;
using FastBuf;
using TalnoTec.IXRANOWorld;
using TalnoTec.IXRANOWorld.Elements;
using ContainerSys;

public class JDRSkillView
{
    
    /// <summary>
    /// Set only when Init finds a JDRUnitView at ownerIndex; Tick does nothing while it is null.
    /// </summary>
    private JDRUnitView OwnerUnit;
    /// <summary>
    /// 引发技能的单位
    /// </summary>
    public int ownerIndex;

    /// <summary>
    /// 子类请使用Owner
    /// </summary>
    public JDRWorldPerceptionView Owner { get; set; }

    /// <summary>
    /// 技能的Index
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// 技能的ID
    /// </summary>
    public int SkillID { get; private set; }

    /// <summary>
    /// 技能类型,普通攻击或者其他技能
    /// </summary>
    private JDRSkill.JDRSkillType skillType;

    /// <summary>
    /// Non-null while the skill runs; Tick and ReverseAni skip work when it is null, and OnSkillEnd
    /// nulls it.
    /// </summary>
    private AniEvent curEvent;

    /// <summary>
    /// 开始技能的时间
    /// </summary>
    public float timeStartEvt;

    bool isFinish;
    

    /// <summary>
    /// 初始化技能类型 普攻或技能
    /// </summary>
    /// <param name="SkillID"></param>
    /// <param name="ownerIndex"></param>
    /// <param name="aiTargetIndex"></param>
    /// <param name="startTime"></param>
    /// <param name="targetArray"></param>
    public void Init(int SkillID, int ownerIndex, int aiTargetIndex, float startTime, List<byte> targetArray)
    {
        this.SkillID = SkillID;
        this.ownerIndex = ownerIndex;

        // Only -2 to -5 are special actions; every other ID, including -1 and 0, is treated as a
        // Soldier skill read from UnitSkill_config.
        switch ( SkillID )
        {
            case -2:                skillType = JDRSkill.JDRSkillType.Defend;                break;
            case -3:                skillType = JDRSkill.JDRSkillType.Dodge;                break;
            case -4:                skillType = JDRSkill.JDRSkillType.Tagin;                break;
            case -5:                skillType = JDRSkill.JDRSkillType.Transform;                break;
            default:                skillType = JDRSkill.JDRSkillType.Soldier;                break;
        }
        
        // Owner must be assigned before Init. If the slot is not a JDRUnitView, Init returns here
        // with curEvent still null, so Tick and OnSkillEnd later do nothing.
        JDRUnitView unitView = Owner.View[ownerIndex] as JDRUnitView;
        if (null == unitView)
        {
            return;
        }

        OwnerUnit = unitView;

        string eventKey = string.Empty;
        if (skillType == JDRSkill.JDRSkillType.Soldier) // 普通攻击处理
        {
            var config = ConfigMgr.getInstance().getByEntry<UnitSkill_config>( SkillID );
            eventKey = config.Res_Evt;
        }
        else if(skillType == JDRSkill.JDRSkillType.Dodge)
        {
            // Dodge and Tagin start from a default key, and a non-empty key in the unit's action
            // config replaces it; Transform has no default, so its key stays empty without a
            // Tagout_Res_Evt.
            eventKey = "common_roll";
            var config = ConfigMgr.getInstance().getByEntryStringKey<UnitAction_config>(unitView.UnitInfo.ActionID);
            if (config != null && !String.IsNullOrEmpty(config.Roll_Res_Evt))
            {
                eventKey = config.Roll_Res_Evt;
            }
        }
        else if (skillType == JDRSkill.JDRSkillType.Defend)
        {
            eventKey = "common_def";
        }
        else if (skillType == JDRSkill.JDRSkillType.Transform)
        {
            var config = ConfigMgr.getInstance().getByEntryStringKey<UnitAction_config>(unitView.UnitInfo.ActionID);
            if (config != null && !string.IsNullOrEmpty(config.Tagout_Res_Evt))
            {
                eventKey = config.Tagout_Res_Evt;
            }
        }
        else if (skillType == JDRSkill.JDRSkillType.Tagin)
        {
            eventKey = "common_tagin";
            var config = ConfigMgr.getInstance().getByEntryStringKey<UnitAction_config>(unitView.UnitInfo.ActionID);
            if (config != null && !string.IsNullOrEmpty(config.Tagin_Res_Evt))
            {
                eventKey = config.Tagin_Res_Evt;
            }
        }
        curEvent = EventContainer.single.GetAniEvents(eventKey);
        // The start time is taken before OnSkillStart so positions reported by GetAniPos count
        // from this moment.
        timeStartEvt = Owner.View.EventKeytime;
        unitView.OnSkillStart(SkillID, this, skillType, OnSkillAnimFinish, startTime, aiTargetIndex, targetArray);
    }

    /// <summary>
    /// 动画结束
    /// </summary>
    /// <param name="index"></param>
    private void OnSkillAnimFinish(int index)
    {
        OnSkillEnd();
    }

    /// <summary>
    /// 技能结束
    /// </summary>
    public void OnSkillEnd()
    {
        // Only the first call after Init passes this guard and notifies the unit view with Index;
        // later calls are ignored.
        if (curEvent != null)
        {
            isFinish = true;
            curEvent = null;
            JDRUnitView unitView = Owner.View[ownerIndex] as JDRUnitView;
            if (null == unitView)
            {
                return;
            }
            unitView.OnSkillEnd(this.Index);
        }
    }

    /// <summary>
    /// 动画视图初始化的
    /// </summary>
    /// <param name="type"></param>
    /// <param name="key"></param>
    public void RunSkillEvent(string type, JDREventKey key)
    {
    }

    /// <summary>
    /// 动画视图skill的。而且是在初始化时候的
    /// </summary>
    /// <param name="pos"></param>
    public void SetAniPos(float pos)
    {
        // Moves the start back so GetAniPos returns pos: with EventKeytime 10 and pos 2.5,
        // timeStartEvt becomes 7.5.
        timeStartEvt = Owner.View.EventKeytime - pos;
    }

    /// <summary>
    /// 动画视图skill的
    /// </summary>
    /// <returns></returns>
    public float GetAniPos()
    {
        return Owner.View.EventKeytime - timeStartEvt;
    }
    
    /// <summary>
    /// 动画视图skill的,并且在初始化时候调用的
    /// </summary>
    /// <returns></returns>
    public void ReverseAni(float pos)
    {
        if (curEvent != null)
        {
            timeStartEvt = Owner.View.EventKeytime - pos;
            // Besides shifting the start time, Reverse rewinds the shared idxEvtKey cursor to
            // match pos.
            curEvent.Reverse(ref idxEvtKey, pos);
        }
    }


    /// <summary>
    /// 动画视图skill的 tick
    /// </summary>
    /// <returns></returns>
    public void Tick(float time)
    {
        if (curEvent != null)
        {
            JDRUnitView actor = OwnerUnit;
            if (actor == null)
            {
                return;
            }
            // The event is driven by elapsed time, not by the raw clock: time 12 with timeStartEvt
            // 10 plays the event at 2.
            curEvent.Update(ref idxEvtKey, time - timeStartEvt, actor.GetModelTransform(), Index);
        }
    }
    
    /// <summary>
    /// Key cursor into curEvent, passed by ref to both Update and Reverse so they continue from the
    /// same key; starts at -1.
    /// </summary>
    public int idxEvtKey = -1;
}
