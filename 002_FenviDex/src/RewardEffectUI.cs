/*
 * Turns drop and money results into display strings and shows them one after another as flying
 * reward messages. Each show creates a new GameObject with a RewardEffectUI component, whose
 * coroutine posts one string through PageMgr.AddRewardMessage, waits, posts the next, and finally
 * destroys the component. The single-drop SetRewardInfo builds "icon|text" strings, can start with
 * a quest name, plays a sound, and also acts on gained units. The list variants go through
 * GetRewardStr, which prefixes a localized label instead of an icon and sends no requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JClass;
using FastBuf;

public class RewardEffectUI : MonoBehaviour
{
    public static void SetRewardInfo(JDropInfo infoDrop, List<JMoneyInfo> listMoney, int nQuestID = -1, byte bStep = 0)
    {
        // The sound plays before the quest lookup, so it plays even when an unknown quest makes
        // the method return without showing anything.
        ContainerSys.SoundContainer.single.Play("Reward");
        List<string> strList = new List<string>();

        if (nQuestID != -1)
        {
            JDictQuestInfo info;
            // An unknown quest ID ends the method before any string, request or scene is produced.
            if (!QuestMgr.getInstance().m_dictQuest.TryGetValue((short)nQuestID, out info))
            {
                return;
            }

            string strName = "";
            string strDesc = "";
            int nStarCount = 0;
            Info.GetQuestNameAndDesc(info, bStep, nStarCount, ref strName, ref strDesc);
            // The quest name is wrapped in rich-text color tags so it stands out from the item
            // lines.
            strList.Add(" <color='#ffcc00'>" + strName + "</color> ");
        }



        if (listMoney != null)
        {
            foreach (var coin in listMoney)
            {
                strList.Add(MoneyInfo.GetTypeName((JClass.EMoneyType)coin.m_byRewardType) + " x" + coin.m_nGetValue);
            }
        }

        foreach (var item in infoDrop.Commons)
        {
            // Only Commons entries of type 5 are listed, read as consumable items; each string is
            // the config Icon, a '|' and the name with its count.
            if (item.Type == 5)
            {
                var config = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item.ConfigId);
                strList.Add(config.Icon + "|" + STR.Get(config.Name) + " x" + item.ChangeNum);
            }
        }

        foreach (var item in infoDrop.SingleItems)
        {
            // Only single items of type 8 are listed, read as gems, always with count 1.
            if (item.ItemType == 8)
            {
                var config = ConfigMgr.getInstance().getByEntry<Gem_config>(item.ConfigId);
                strList.Add(config.Icon + "|" + STR.Get(config.GemName) + " x1 ");
            }
        }

        List<int> NewList = new List<int>();
        foreach (JUnitInfo item in infoDrop.UnitInfos)
        {
            Unit_config cc = ConfigMgr.getInstance().getByEntry<Unit_config>(item.m_sUnitID);

            if (cc != null)
            {
                // A unit whose RecruitDes equals that key also sends a story-choose request with
                // the unit ID as text; every unit is collected in NewList for the unit scene.
                if(cc.RecruitDes == "UNIT0078"){
                    FenviDex.JNetClient.Obj.QuestStoryChoose_C2S(item.m_sUnitID.ToString());
                }
            }
            Unit_config config = ConfigMgr.getInstance().getByEntry<Unit_config>(item.m_sUnitID);
            strList.Add(config.Icon + "|" + STR.Get(config.Prefixes) + " x1 ");
            NewList.Add((int)item.m_sUnitID);
        }

        foreach (JClass.JPersonalEquipInfo item in infoDrop.Equips)
        {
            var config = ConfigMgr.getInstance().getByEntry<PerEquip_config>(item.EquipID);

            strList.Add(config.Icon + "|" + STR.Get(config.Name) + " x1 ");
        }

        int exp = 0;
        foreach (var unitExp in infoDrop.UnitExps)
        {
            if (!Info.jAccountInfo.m_dictUnit.ContainsKey(unitExp.Key))
                continue;

            // Shows the largest gain among owned units, new total minus stored experience: unit A
            // 500 against 300 gives 200, unit B 450 against 400 gives 50, so "x200" is shown;
            // units not in the account are skipped.
            if (unitExp.Value > 0 && (unitExp.Value - Info.jAccountInfo.m_dictUnit[unitExp.Key].m_nUnitExp) > exp)
            {
                exp = unitExp.Value - (int)Info.jAccountInfo.m_dictUnit[unitExp.Key].m_nUnitExp;
            }
        }
        if (exp > 0)
        {
            strList.Add(STR.Get("UI25414") + " x" + exp);
        }
        if (NewList.Count > 0)
        {
            // Units are passed to the gate page only after all strings are built, in one call with
            // every ID.
            PageGate.obj.GetUnitScene(NewList);
        }



        // The coroutine later destroys only the component; the GameObject named RewardEffect is
        // not destroyed by this code.
        GameObject rewardObject = new GameObject();
        rewardObject.name = "RewardEffect";
        RewardEffectUI rewardEffect = rewardObject.AddComponent<RewardEffectUI>();
        rewardEffect.ShowReward(strList);
    }

    /// <summary>
    /// Drop i is paired with money list i; drops beyond the end of listMoney are skipped entirely,
    /// items included, and nothing is shown when no strings result.
    /// </summary>
    public static void SetRewardInfo(List<JDropInfo> infoDrops, List<List<JMoneyInfo>> listMoney)
    {
        {
            List<string> strList = new List<string>();
            if (infoDrops != null && listMoney != null)
            {
                int index = 0;
                foreach (var infoDrop in infoDrops)
                {
                    if (index < listMoney.Count)
                    {
                        var drop = GetRewardStr(infoDrop, listMoney[index]);
                        foreach (var item in drop)
                        {
                            strList.Add(item);
                        }
                    }
                    index++;
                }
            }

            if (strList.Count > 0)
            {
                GameObject rewardObject = new GameObject();
                rewardObject.name = "RewardEffect";
                RewardEffectUI rewardEffect = rewardObject.AddComponent<RewardEffectUI>();
                // The list form shows each message for 0.5 s and waits 0.5 s between them, faster
                // than the 1.5 s and 1 s defaults.
                rewardEffect.ShowReward(strList, 0.5f, 0.5f);
            }
        }
    }



    /// <summary>
    /// Same pairing as the list SetRewardInfo, but only returns the strings; ShowRewardEff can
    /// display them later.
    /// </summary>
    public static List<string> GetRewardStrList(List<JDropInfo> infoDrops, List<List<JMoneyInfo>> listMoney)
    {
        List<string> strList = new List<string>();
        if (infoDrops != null && listMoney != null)
        {
            int index = 0;
            foreach (var infoDrop in infoDrops)
            {
                if (index < listMoney.Count)
                {
                    var drop = GetRewardStr(infoDrop, listMoney[index]);
                    foreach (var item in drop)
                    {
                        strList.Add(item);
                    }
                }
                index++;
            }
        }
        return strList;
    }


    /// <summary>
    /// A null or empty list creates nothing.
    /// </summary>
    public static void ShowRewardEff(List<string> rewardList)
    {
        if (rewardList != null)
        {
            if (rewardList.Count > 0)
            {
                GameObject rewardObject = new GameObject();
                rewardObject.name = "RewardEffect";
                RewardEffectUI rewardEffect = rewardObject.AddComponent<RewardEffectUI>();
                rewardEffect.ShowReward(rewardList, 0.5f, 0.5f);
            }
        }
    }



    /// <summary>
    /// Builds the strings for one drop with no icons, no quest name, no sound and no unit scene,
    /// prefixing each item line with the UI23040 label.
    /// </summary>
    static List<string> GetRewardStr(JDropInfo infoDrop, List<JMoneyInfo> listMoney)
    {
        List<string> strList = new List<string>();
        if (listMoney != null)
        {
            foreach (var coin in listMoney)
            {
                strList.Add(MoneyInfo.GetTypeName((JClass.EMoneyType)coin.m_byRewardType) + " x" + coin.m_nGetValue);
            }
        }

        foreach (var item in infoDrop.Commons)
        {
            if (item.Type == 5)
            {
                var config = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item.ConfigId);
                strList.Add(STR.Get(config.Name) + " x" + item.ChangeNum);
            }
        }



        foreach (var item in infoDrop.SingleItems)
        {
            if (item.ItemType == 8)
            {
                var config = ConfigMgr.getInstance().getByEntry<Gem_config>(item.ConfigId);
                strList.Add(STR.Get("UI23040") + STR.Get(config.GemName) + " x1 ");
            }
        }
        foreach (JUnitInfo item in infoDrop.UnitInfos)
        {
            Unit_config config = ConfigMgr.getInstance().getByEntry<Unit_config>(item.m_sUnitID);
            Unit_config conf = ConfigMgr.getInstance().getByEntry<Unit_config>(item.m_sUnitID);
            strList.Add(STR.Get("UI23040") + STR.Get(conf.Prefixes) + " x1 ");
        }

        foreach (JClass.JPersonalEquipInfo item in infoDrop.Equips)
        {
            var config = ConfigMgr.getInstance().getByEntry<PerEquip_config>(item.EquipID);

            strList.Add(STR.Get("UI23040") + STR.Get(config.Name) + " x1 ");
        }

        int exp = 0;
        foreach (var unitExp in infoDrop.UnitExps)
        {
            if (!Info.jAccountInfo.m_dictUnit.ContainsKey(unitExp.Key))
                continue;

            if (unitExp.Value > 0 && (unitExp.Value - Info.jAccountInfo.m_dictUnit[unitExp.Key].m_nUnitExp) > exp)
            {
                exp = unitExp.Value - (int)Info.jAccountInfo.m_dictUnit[unitExp.Key].m_nUnitExp;
            }
        }
        if (exp > 0)
        {
            strList.Add(STR.Get(("UI23040")) + STR.Get("UI25414") + " x" + exp);
        }
        return strList;
    }

    void ShowReward(List<string> strList, float flyTime = 1.5f, float waitTime = 1f)
    {
		StartCoroutine (_body (strList, flyTime, waitTime));
    }

    /// <summary>
    /// Example: 3 strings with waitTime 1 post messages at 0, 1 and 2 s, and the component is
    /// destroyed at 3 s.
    /// </summary>
    IEnumerator _body(List<string> strList, float flyTime = 1.5f, float waitTime = 1f){
		for (int i = 0; i < strList.Count; i++)
		{
			PageMgr.AddRewardMessage(strList[i], flyTime);
			yield return new WaitForSeconds(waitTime);
		}
		
		Destroy(this);
		yield return null;
	}
}
