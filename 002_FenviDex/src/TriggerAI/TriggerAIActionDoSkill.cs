/*
 * Turns a trigger's arguments into a skill request queued on the unit. The skill is either fixed
 * by arg or drawn at random by weight from argex1, and argex2 can attach a message. Requests are
 * stored in the unit's _aiListSkills for TriggerAIGroup to start later.
 */
namespace TriggerAI
{
    public class AIDoSkillData
    {
        public int skillIndex;
        public string arg0;

        public AIDoSkillData()
        {
            skillIndex = -1;
            arg0 = null;
        }
    }

    public class TriggerAIActionDoSkill : TriggerAIActionBase
    {
        public TriggerAIActionDoSkill()
        {
            _type = TriggerAIActionType.TriggerAIActionType_DoSkill;
        }

        private void PushSkill(UnitBattle unit, AIDoSkillData data)
        {
            //改为堆栈存取技能，不让之前没有执行的技能被覆盖掉
            foreach (AIDoSkillData cell in unit._aiListSkills)
            {
                // A request for a skill that is already queued is dropped, so the earlier request
                // and its message are kept.
                if (cell.skillIndex == data.skillIndex)
                    return;
            }
            unit._aiListSkills.Add(data);
        }

        override public void DoAction(UnitBattle unit, string arg, string argex1, string argex2)
        {
            AIDoSkillData data = new AIDoSkillData();
            if (argex2 != null && !argex2.Equals(string.Empty))
                data.arg0 = argex2;
            // The weighted form is used only when argex1 contains a '|'; otherwise arg gives the
            // skill number directly.
            if (argex1 == null || argex1.Split('|').Length < 2)
            {
                int index = int.Parse(arg);
                // Config numbers skills from 1, and adding 6 maps 1 to 7. That is the base that
                // TriggerAIGroup.FindBestIndex subtracts to reach skill_info[0].
                index += 7 - 1;
                data.skillIndex = index;
                PushSkill(unit, data);
            }
            else
            {
                string[] rate = argex1.Split('_');
                System.Collections.Generic.List<int> idList = new System.Collections.Generic.List<int>();
                for (int i = 0; i < rate.Length; ++i)
                {
                    string[] arr = rate[i].Split('|');
                    if (arr.Length < 2)
                        continue;
                    // For example, argex1 "2|0.5_3|1.5" adds 5 copies of 2 and 15 copies of 3, so
                    // skill 2 is picked 25% of the time. A weight below 0.1 adds no copies.
                    int weightCount = (int)(float.Parse(arr[1]) * 10);
                    for (int times = 0; times < weightCount; ++times)
                        idList.Add(int.Parse(arr[0]));
                }

                int index = UnityEngine.Random.Range(0, idList.Count);
                int val = idList[index];
                val += 7 - 1;
                data.skillIndex = val;
                PushSkill(unit, data);
            }
        }
    }
}
