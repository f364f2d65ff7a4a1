using UnityEngine;
using UnityEngine.UI;
using FastBuf;

/// <summary>
/// The account skill card on the account pages: the skill's name and level; pressing it shows
/// the skill tooltip. After a level-up (bEffect) it plays the upgrade effect.
/// </summary>
public class AccountSkillElt : MonoBehaviour
{
    private short sSkillID = -1;

    private Text txtName;
    private Text txtLevel;

    void Awake()
    {
        txtName = Any.CHILD<Text>(transform, "txt_name");
        txtLevel = Any.CHILD<Text>(transform, "txt_level");
        TooltipCreator.Add(this);
    }

    public short GetSkillID()
    {
        return sSkillID;
    }

    public void RefreshInfo(short skillID, byte level, bool bEffect)
    {
        sSkillID = skillID;
        AccountSkill_config cfg = ConfigMgr.getInstance().getByEntry<AccountSkill_config>(skillID);
        if (cfg != null && txtName != null) txtName.text = STR.Get(cfg.Name);
        if (txtLevel != null) txtLevel.text = STR.Get("UI0135", level.ToString());
        if (bEffect)
        {
            Any3D.AddGUIEffect(transform, "UpgradeIcon", "Reward");
        }
    }
}
