/*
 * Owns the triggers of one battle unit and drives them in two ways: Update polls every enabled
 * trigger every half second with no argument, and FireEvent sends an event string to every trigger
 * of one type. The group also keeps per-range-type hit counters read by hit-distance triggers. On
 * each poll it raises the unit's desire when the unit is not friendly and has monster info, and
 * then starts at most one queued AI skill if the unit is free. CreateTriggerAI builds the right
 * subclass for a config entry.
 */
using System;
using UnityEngine;
namespace TriggerAI
{
    public class TriggerAIGroup
    {
        private UnitBattle _unit;
        private System.Collections.Generic.List<TriggerAIBase> _listAI = new System.Collections.Generic.List<TriggerAIBase>();
        /// <summary>
        /// Hit counts per skill range type. AddHitTime and ClearHitTime change them, and
        /// TriggerAIType_HitDistance compares them against its target count.
        /// </summary>
        private System.Collections.Generic.Dictionary<JDict.SkillRangeType, int> _dictHitTimes = new System.Collections.Generic.Dictionary<JDict.SkillRangeType, int>();
        private float _startTime;
        private const float DETA = 0.5f; //!< 每0.5秒判断一次AI

        public TriggerAIGroup(UnitBattle unit)
        {
            _unit = unit;
        }

        public void Init()
        {
            _dictHitTimes.Clear();
            // With the timer at zero, the first poll runs once half a second of level time has
            // passed.
            _startTime = 0.0f;
        }

        public void AddTriggerAI(TriggerAIBase tbase)
        {
            _listAI.Add(tbase);
            // This back reference lets a trigger reach the group's hit counters.
            tbase._group = this;
        }

        public int GetTriggerAINum()
        {
            return _listAI.Count;
        }

        public void FireEvent(TriggerAIType type, string arg)
        {
            // FireEvent does not check Enable, so a disabled trigger still receives events of its
            // type.
            for (int i = 0; i < GetTriggerAINum(); ++i)
            {
                TriggerAIBase ai = GetTriggerAIBase(i);
                if (ai != null && ai.TriggerAIType == type)
                    ai.Fire(_unit, arg);
            }
        }

        public TriggerAIBase GetTriggerAIBase(int index)
        {
            if (index >= 0 && index < _listAI.Count)
                return _listAI[index];
            return null;
        }

        public void ClearHitTime(JDict.SkillRangeType type)
        {
            int time = 0;
            // Only an existing counter is reset; an absent one stays absent, and GetHitTime
            // reports 0 either way.
            if (_dictHitTimes.TryGetValue(type, out time))
                _dictHitTimes[type] = 0;
        }

        public void AddHitTime(JDict.SkillRangeType type, int time = 1)
        {
            int timeSave = 0;
            if (_dictHitTimes.TryGetValue(type, out timeSave))
                _dictHitTimes[type] = timeSave + time;
            else
                _dictHitTimes.Add(type, time);
        }

        public int GetHitTime(JDict.SkillRangeType type)
        {
            int time = 0;
            if (_dictHitTimes.TryGetValue(type, out time))
                return time;
            return 0;
        }

        public static TriggerAIBase CreateTriggerAI(FastBuf.TrigAI_config config)
        {
            TriggerAIBase tBase = null;
            switch ((TriggerAIType)config.SpecialType)
            {
                case TriggerAI.TriggerAIType.TriggerAIType_Hp:
                    tBase = new TriggerAIHp();
                    break;

                case TriggerAI.TriggerAIType.TriggerAIType_FixTime:
                    tBase = new TriggerAIFixTime();
                    break;

                case TriggerAI.TriggerAIType.TriggerAIType_AddEff:
                    tBase = new TriggerAIAddEff();
                    break;

                case TriggerAI.TriggerAIType.TriggerAIType_Fall:
                    tBase = new TriggerAIFall();
                    break;

                case TriggerAI.TriggerAIType.TriggerAIType_HitDistance:
                    tBase = new TriggerAIType_HitDistance();
                    break;

                case TriggerAI.TriggerAIType.TriggerAIType_Desire:
                    tBase = new TriggerAIDesire();
                    break;

                case TriggerAI.TriggerAIType.TriggerAIType_EnemyBuff:
                    tBase = new TriggerAIEnemyBuff();
                    break;

                case TriggerAI.TriggerAIType.TriggerAIType_UnitCount:
                    tBase = new TriggerAIUnitCount();
                    break;

                case TriggerAI.TriggerAIType.TriggerAIType_UnitState:
                    tBase = new TriggerUnitState();
                    break;

                case TriggerAI.TriggerAIType.TriggerAIType_FirstMeet:
                    tBase = new TriggerFirstMeet();
                    break;
            }
            // An unknown SpecialType returns null without deserializing anything.
            if (tBase != null)
                tBase.Deserialize(config);
            return tBase;
        }

        private void UpdateSkills()
        {
            // A queued skill starts only when no AI or forced attack is pending and the unit is
            // not attacking; otherwise the queue waits for a later poll.
            if (_unit.aiAttack == -1 && _unit.mustAttack == -1 && _unit.state != UnitBattle.State.Attack)
            {
                if (_unit._aiListSkills.Count == 0)
                    return;
                AIDoSkillData bestData = FindBestIndex(_unit, ref _unit._aiListSkills);
                _unit.DoSkill(bestData.skillIndex);
                // The stored message follows the same rule as TriggerAIActionTalk: a '#' marks a
                // STR key to show as a system message.
                if (bestData.arg0 != null && !bestData.arg0.Equals(string.Empty))
                {
                    if (bestData.arg0.Contains("#"))
                        PageMgr.AddSystemMessage(STR.Get(bestData.arg0.Replace("#", string.Empty)), string.Empty, string.Empty, string.Empty);
                    else
                        _unit.MakePoptalkByRandom(bestData.arg0);
                }
                _unit._aiListSkills.Remove(bestData);
            }
        }

        private AIDoSkillData FindBestIndex(UnitBattle unit, ref System.Collections.Generic.List<AIDoSkillData> list)
        {
            // Queued indices start at 7, so an index minus 7 selects the skill_info entry. The
            // highest TriggerWeight wins, ties keep the earlier entry, and indices below 7 are
            // skipped. If no weight exceeds 0, the first entry is returned; for example, weights
            // 3, 5, 5 pick the second entry.
            int arrBase = 7;
            int index = 0;
            int weight = 0;
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].skillIndex < arrBase)
                    continue;
                int curw = unit.skill_info[list[i].skillIndex - arrBase].TriggerWeight;
                if (weight < curw)
                {
                    weight = curw;
                    index = i;
                }
            }
            AIDoSkillData data = list[index];

            return data;
        }

        /// <summary>
        /// update per frame
        /// </summary>
        public void Update()
        {
            // Polls at most once per DETA of level time, however often Update is called.
            if (Time.timeSinceLevelLoad - _startTime >= DETA)
            {
                foreach (TriggerAIBase pair in _listAI)
                {
                    if (pair.Enable)
                    {
                        pair.Update(_unit);
                        // The poll passes no argument, so triggers that need event data return
                        // false here.
                        pair.Fire(_unit);
                    }
                }
                _startTime = Time.timeSinceLevelLoad;
                if (_unit.friendly == false && _unit.monsterInfo != null)
                {
                    // Desire grows each poll by half the monster's Desire, raised to at least 1
                    // and then truncated. Desire 3 gives 1.5, so +1; Desire 5 gives 2.5, so +2.
                    // The new value is then sent as a desire event.
                    float add = DETA * _unit.monsterInfo.Desire;
                    if (add < 1.0f)
                        add = 1.0f;
                    _unit.desire += (int)add;
                    _unit._aigroup.FireEvent(TriggerAIType.TriggerAIType_Desire, _unit.desire.ToString());
                }
                // Skills run after the triggers, so a skill queued during this poll can start at
                // once.
                UpdateSkills();
            }
        }
    }
}
