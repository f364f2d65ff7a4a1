/*
 * Fills one row of the guild dungeon damage ranking. The row shows name, account level computed
 * from the character's experience, damage, a head icon that cannot be clicked, and a rank badge.
 * Awake calls GetComponent on each FindChild result without a check, so every listed child path
 * must exist or it throws. A null info is logged and leaves the row unchanged.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 公会副本伤害排行条目
/// </summary>
public class GuildDunDamageElt : MonoBehaviour {
    private DynamicSlot m_slotHead = null;
    private Text m_txtName = null;
    private Text m_txtLevel = null;
    private Text m_txtDamageVal = null;
    private Image img_rankBg = null;
    private Text text_rank = null;

    public void SetRankInfo(GuildMapTopInfo info, long totalDamage, int nRank)
    {
        if (info == null)
        {
            GameDebug.LogError("Invalid Rank Info !!!");
            return;
        }

        m_txtName.text = info.CharName;
        int accountLv = ConfigMgrHelper.GetAccountLv(info.CharExp);
        m_txtLevel.text = STR.Get("UI0135", accountLv.ToString());
        m_txtDamageVal.text = info.HurtValue.ToString();

        m_slotHead.SetUnitID((short)info.IconId);
        m_slotHead.SetBtnEnable(false);
        string texName = "Dynamic_Rank_Number_Bg_4";
        // nRank counts from 0. Ranks 0 to 2 use badges Bg_1 to Bg_3, and every later rank uses
        // Bg_4. The number shown is nRank + 1.
        if (nRank < 3)
        {
            texName = "Dynamic_Rank_Number_Bg_" + (nRank + 1).ToString();
        }
        ContainerSys.TexContainer.single.SetSprite(texName, img_rankBg);
        text_rank.text = (nRank + 1).ToString();
    }

    protected void Awake()
    {
        m_slotHead = transform.FindChild("DynamicSlot").GetComponent<DynamicSlot>();
        m_txtName = transform.FindChild("NamePlate/Name").GetComponent<Text>();
        m_txtLevel = transform.FindChild("NamePlate/Level").GetComponent<Text>();
        m_txtDamageVal = transform.FindChild("Damage/Value").GetComponent<Text>();
        img_rankBg = transform.FindChild("img_rankInfo").GetComponent<Image>();
        text_rank = transform.FindChild("img_rankInfo/value").GetComponent<Text>();
    }
}
