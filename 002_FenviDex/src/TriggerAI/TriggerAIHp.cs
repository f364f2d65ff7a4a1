/*
 * Defines the condition triggers that TriggerAIGroup.CreateTriggerAI builds, one class per trigger
 * type. Each class parses its own '|'-separated parameters from _arg0 in Deserialize and answers
 * IsFire, and AfterFire resets or disables it after its action runs. Triggers that ignore arg fire
 * from the group's half-second poll. Those that return false on a null arg fire only through
 * FireEvent with event data. Multi-field parameters are read by index, so every field must be
 * present.
 */
using System;
using UnityEngine;
namespace TriggerAI
{
    public class TriggerAIHp : TriggerAIBase
    {
        /// <summary>
        /// HP rate threshold. A value TryParse cannot read leaves 0, so the trigger then fires only
        /// at a rate of 0 or below.
        /// </summary>
        private float _hpVal = 0.0f;

        public TriggerAIHp()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
            float.TryParse(_arg0, out _hpVal);
        }

        override public void Update(UnitBattle unit)
        {
            base.Update(unit);
        }

        override public void AfterFire(UnitBattle unit)
        {
            // Once disabled, the group's poll skips this trigger, so it acts only once.
            Enable = false;
        }

        override public bool IsFire(UnitBattle unit, string arg)
        {
            if (unit.GetCurHPRate() <= _hpVal)
                return true;

            return false;
        }
    }

    public class TriggerAIFixTime : TriggerAIBase
    {
        private float _fixTime = 0.0f;
        /// <summary>
        /// _arg0 holds "start|interval": wait _startTime seconds before the first firing, then
        /// _fixTime seconds between firings.
        /// </summary>
        private float _preFireTime;
        private float _startTime;

        public TriggerAIFixTime()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
            string[] strSplit = _arg0.Split('|');
            float.TryParse(strSplit[0], out _startTime);
            float.TryParse(strSplit[1], out _fixTime);
            // The first delay is measured in level time from deserialization.
            _preFireTime = Time.timeSinceLevelLoad;
        }

        override public bool IsFire(UnitBattle unit, string arg)
        {
            // Example "3|10": the trigger fires at about 3 s, AfterFire zeroes _startTime, and it
            // fires again at about 13 s and 23 s, each rounded up to the half-second poll. With a
            // start of 0, the first firing comes after one interval.
            if (_startTime == 0.0f && Time.timeSinceLevelLoad - _preFireTime >= _fixTime)
                return true;

            if (_startTime > 0.0f && Time.timeSinceLevelLoad - _preFireTime >= _startTime)
                return true;

            return false;
        }

        override public void AfterFire(UnitBattle unit)
        {
            _startTime = 0.0f;
            _preFireTime = Time.timeSinceLevelLoad;
        }
    }

    public class TriggerAIAddEff : TriggerAIBase
    {
        private int _effectID = 0;
        private int _effectStack = 0;

        public TriggerAIAddEff()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
            // _arg0 holds "effectId|stack".
            string[] strSplit = _arg0.Split('|');
            int.TryParse(strSplit[0], out _effectID);
            int.TryParse(strSplit[1], out _effectStack);
        }

        override public bool IsFire(UnitBattle unit, string arg)
        {
            if (arg == null)
                return false;

            // arg is the effect id of the event. The trigger fires only when that id matches and
            // the world's current buff stack equals the configured stack; a non-numeric arg makes
            // int.Parse throw.
            int id = int.Parse(arg);
            if (id == _effectID && _effectStack == World.single.GetCurbuffStack())
                return true;

            return false;
        }
    }

    public class TriggerAIFall : TriggerAIBase
    {
        public TriggerAIFall()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
        }

        override public bool IsFire(UnitBattle unit, string arg)
        {
            // Any non-null arg fires it, so it reacts only to events and never to the poll.
            if (arg != null)
                return true;
            return false;
        }
    }

    public class TriggerAIType_HitDistance : TriggerAIBase
    {
        private int _skillRangeType = 0;
        private int _times = 0;

        public TriggerAIType_HitDistance()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
            // _arg0 holds "rangeType|times".
            string[] strSplit = _arg0.Split('|');
            int.TryParse(strSplit[0], out _skillRangeType);
            int.TryParse(strSplit[1], out _times);
        }

        override public bool IsFire(UnitBattle unit, string arg)
        {
            if (arg == null)
                return false;

            JDict.SkillRangeType type = (JDict.SkillRangeType)(int.Parse(arg));
            // The counter must equal times exactly. AfterFire resets it, so counting starts over
            // after each firing.
            if ((int)type == _skillRangeType && _group.GetHitTime(type) == _times)
                return true;

            return false;
        }

        override public void AfterFire(UnitBattle unit)
        {
            _group.ClearHitTime((JDict.SkillRangeType)_skillRangeType);
        }
    }

    public class TriggerAIDesire : TriggerAIBase
    {
        private float _desireVal = 0.0f;

        public TriggerAIDesire()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
            float.TryParse(_arg0, out _desireVal);
        }

        override public void Update(UnitBattle unit)
        {
            base.Update(unit);
        }

        override public void AfterFire(UnitBattle unit)
        {
            // Resetting desire to 0 makes the group's per-poll increase build up again before the
            // next firing.
            unit.desire = 0;
        }

        override public bool IsFire(UnitBattle unit, string arg)
        {
            // Only the desire event carries an arg. With threshold 10 and +2 per poll, it fires on
            // the fifth poll after a reset, when desire reaches 10.
            if (arg == null)
                return false;

            if (unit.desire >= _desireVal)
                return true;

            return false;
        }
    }

    public class TriggerAIEnemyBuff : TriggerAIBase
    {
        private int _effectID = 0;
        private int _effectStack = 0;

        public TriggerAIEnemyBuff()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
            // _arg0 holds "effectId|stack". The event arg uses the same "id|stack" format, and
            // both parts must match.
            string[] strSplit = _arg0.Split('|');
            int.TryParse(strSplit[0], out _effectID);
            int.TryParse(strSplit[1], out _effectStack);
        }

        override public void Update(UnitBattle unit)
        {
            base.Update(unit);
        }

        override public void AfterFire(UnitBattle unit)
        {
            
        }

        override public bool IsFire(UnitBattle unit, string arg)
        {
            if (arg == null)
                return false;
            string[] strSplit = arg.Split('|');
            int infoID = 0;
            int infoStack = 0;
            // A part that TryParse cannot read counts as 0.
            int.TryParse(strSplit[0], out infoID);
            int.TryParse(strSplit[1], out infoStack);
            if (_effectID == infoID && _effectStack == infoStack)
                return true;
            return false;
        }
    }

    public class TriggerAIUnitCount : TriggerAIBase
    {
        private bool _friendly;
        private float _distance;
        private float _count;

        public TriggerAIUnitCount()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
            // _arg0 holds "friendly|distance|count", such as "false|5|2". bool.TryParse accepts
            // True or False in any case, and a failed parse leaves false, which selects enemies.
            string[] strSplit = _arg0.Split('|');
            bool.TryParse(strSplit[0], out _friendly);
            float.TryParse(strSplit[1], out _distance);
            float.TryParse(strSplit[2], out _count);
        }

        override public void Update(UnitBattle unit)
        {
            base.Update(unit);
        }

        override public void AfterFire(UnitBattle unit)
        {

        }

        override public bool IsFire(UnitBattle selfu, string arg)
        {
            System.Collections.Generic.List<UnitBattle> listAt = _friendly ? World.single.listFriendly : World.single.listEnemy;
            Vector2 pos = selfu.GetPos();
            // A distance of -1 means no range: the trigger fires when the whole list holds exactly
            // count units.
            if (_distance == -1)
                return listAt.Count == _count;
            int count = 0;
            foreach (UnitBattle u in listAt)
            {
                Vector2 vec = u.GetPosForTar(selfu) - pos;
                float mag = vec.sqrMagnitude;
                // Comparing squared lengths avoids a square root. The final test is "at most
                // count": with "false|5|2" it fires on every poll while two or fewer enemies,
                // including none, are within 5 units.
                if (mag <= Mathf.Pow(_distance, 2))
                    count += 1;
            }
            return count <= _count;
        }
    }

    public class TriggerUnitState : TriggerAIBase
    {
        /// <summary>
        /// Last state seen. Starting at Max means the first check treats the unit's current state
        /// as a change.
        /// </summary>
        private UnitBattle.State state = UnitBattle.State.Max;
        private UnitBattle.State triggerState = UnitBattle.State.Max;
        public TriggerUnitState()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
            int stateVal = StrParser.ParseDecInt(_arg0);
            triggerState = (UnitBattle.State)stateVal;
        }

        override public void Update(UnitBattle unit)
        {
            base.Update(unit);
        }

        override public void AfterFire(UnitBattle unit)
        {
        }

        override public bool IsFire(UnitBattle unit, string arg)
        {
            // Fires only on a transition into triggerState, once per entry, not on every poll
            // while the unit stays in that state.
            if (unit.state != state)
            {
                state = unit.state;
                if (state == triggerState)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class TriggerFirstMeet : TriggerAIBase
    {
        private float _fixTime;
        private float _preFireTime;
        private float _startTime;
        private bool firstMeet = false;
        public TriggerFirstMeet()
        {

        }

        override public void Deserialize(FastBuf.TrigAI_config config)
        {
            base.Deserialize(config);
            // _arg0 holds "start|interval" as in TriggerAIFixTime, but the clock starts from an
            // event rather than from deserialization.
            string[] strSplit = _arg0.Split('|');
            float.TryParse(strSplit[0], out _startTime);
            float.TryParse(strSplit[1], out _fixTime);
        }

        override public void Update(UnitBattle unit)
        {
            base.Update(unit);
        }

        override public void AfterFire(UnitBattle unit)
        {
            _startTime = 0.0f;
            _preFireTime = Time.timeSinceLevelLoad;
        }

        override public bool IsFire(UnitBattle unit, string arg)
        {
            if (null != arg)
            {
                // An event sets or clears the meeting flag from its arg, false if unreadable, and
                // restarts the timer; later polls with a null arg measure time from that event.
                firstMeet = StrParser.ParseBool(arg, false);
                _preFireTime = Time.timeSinceLevelLoad;
            }
            if (firstMeet)
            {
                // Same timing as TriggerAIFixTime: the first firing comes after _startTime and
                // later ones every _fixTime, for as long as the flag stays true.
                if (_startTime == 0.0f && Time.timeSinceLevelLoad - _preFireTime >= _fixTime)
                    return true;

                if (_startTime > 0.0f && Time.timeSinceLevelLoad - _preFireTime >= _startTime)
                    return true;
            }

            return false;
        }
    }
}
