using UnityEngine;
using UnityEngine.UI;
using FastBuf;

/// <summary>
/// One weapon card of the exclusive weapon screens (the equipped weapon and the one compared with
/// it). Init binds the card's children under the current Smart search scope; SetData fills them
/// from a weapon. Also holds the power and max-value rules the weapon screens share.
/// </summary>
public class ExclusiveWeaponWrapper
{
    public PersonalEquip EquipInfo;

    private Image QualityFrame;
    private Image EquipIcon;
    private Text LvText;
    private Text NameText;
    private Text PowerText;

    public void Init()
    {
        QualityFrame = Smart.CHILD<Image>("QualityFrame");
        EquipIcon = Smart.CHILD<Image>("EquipIcon");
        LvText = Smart.CHILD<Text>("LvText");
        NameText = Smart.CHILD<Text>("NameText");
        PowerText = Smart.CHILD<Text>("PowerText");
    }

    public void SetData(PersonalEquip equip)
    {
        EquipInfo = equip;
        if (equip == null)
        {
            return;
        }
        PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<PerEquip_config>(equip.EquipID);
        PerEquipColorInfo_config color_cfg = ConfigMgr.getInstance().getByEntry<PerEquipColorInfo_config>(cfg.EquipEvo);
        if (EquipIcon != null) ContainerSys.TexContainer.single.SetSprite(cfg.Icon, EquipIcon);
        if (QualityFrame != null) ContainerSys.TexContainer.single.SetSprite(color_cfg.Frame, QualityFrame);
        if (LvText != null) LvText.text = cfg.Lv.ToString();
        if (NameText != null) NameText.text = Info.GetGradeColor((byte)color_cfg.ColorType, 0, STR.Get(cfg.Name));
        if (PowerText != null) PowerText.text = CalPower(equip).ToString();
    }

    /// <summary>
    /// A weapon's power is the score of its attributes plus the score of its skills.
    /// </summary>
    public static int CalPower(PersonalEquip equip)
    {
        return Info.Dict.GetUnitPersonalEquipAttrsScore(equip, 0) + Info.Dict.GetUnitPersonalEquipSkillScore(equip, 0);
    }

    /// <summary>
    /// An extra attribute is at its maximum when it reaches the highest (orange) value the
    /// evolution table gives that attribute at that evolution.
    /// </summary>
    public static bool IsMax(JClass.LJAttrTypeEnum type, int num, int evo_id)
    {
        foreach (PerEquipEvo_config cfg in ConfigMgr.getInstance().getList<PerEquipEvo_config>())
        {
            if (cfg.EquipEvo == evo_id && cfg.Stat == (int)type)
            {
                return num >= cfg.Orange;
            }
        }
        return false;
    }
}
