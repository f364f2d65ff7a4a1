/*
 * Displays one equipment slot: its icon, level text, selection highlight and the upgrade and
 * refine hint markers. SetEquipCfg must run before SetEquipInfo, because SetEquipInfo calls
 * SetEvolution, which reads equipCfg's icon. SetEquipInfo also loads the level, refine and
 * evolution-step config entries that AlermLvUp and AlermRefine read, so those checks need it
 * first. AddEffect adds one GUIEffect on first use and reuses it after that.
 */
using UnityEngine;
using FastBuf;
using UnityEngine.UI;
using JClass;

public class EquipItem : MonoBehaviour {
    public Image Icon;                     //头像
    public Image FrameOver;                //提示品质框圈
    public Image Selected;                 //选中状态
    public Text TextLv;                    //等级
    public GameObject Promotion;           //升级
    public GameObject Refine;              //精炼
    /// <summary>
    /// Frame sprite names indexed by quality grade; entry 0 stands for no frame.
    /// </summary>
    string[] strQuality = new string[]{"",
            "Dynamic_FrameGrey",
            "Dynamic_FrameGreen",
            "Dynamic_FrameBlue",
            "Dynamic_FramePurple",
            "Dynamic_FrameOrange",
    };   //不同品质边框 "无"  "白" “绿”  "蓝"  "紫"  "橙"
    
    /// <summary>
    /// A value of -1 means no index, and Clear resets it to this.
    /// </summary>
    public int index = -1;                  //为战备道具提供索引
    public EquipLevel_config LevCfg;
    public Refine_config RefineCfg;
    public EquipInfo EInfo;
    ConsumeItem_config consumeCfg;
    public ConsumeItem_config ConsumeCfg {
        get {
            return consumeCfg;
        }
        set {
            consumeCfg = value;
            SetQuality(consumeCfg.Grade);
        }
    }
    public EvoStep_TeamLevel_config evoStep_config;
    public Equip_config equipCfg;

    public void SetEquipInfo(EquipInfo data)
    {
        EInfo = data;
        SetLv();
        SetEvolution();
    }
    //升级提示
    public bool AlermLvUp() {
        // The hint shows when the level is below the step's cap (or the cap is -1) and the level
        // config has a gold cost other than -1 that the account's gold covers. For example, level
        // 10, cap 20, cost 500 and gold 600 give true.
        bool isLvUp = (EInfo.Level < evoStep_config.MinLevel || evoStep_config.MinLevel == -1)
            && LevCfg.ReqGold != -1 && Info.jAccountInfo.m_nGold >= LevCfg.ReqGold;
        Promotion.SetActive(isLvUp);
        return isLvUp;
    }
    //精炼提示
    public bool AlermRefine() {
        // Refining is considered only when the item sits exactly at the step's level cap and the
        // account grade reaches the step's team level.
        bool isRefine = EInfo.Level == evoStep_config.MinLevel && Info.CurAccountGrade >= evoStep_config.TeamLevel;
        if (isRefine) {
            int need_essence = (int)RefineCfg.Equip_Essence;
            //遍历背包，判断是否有"精魄"
            int count = 0;
            // Sums essence over owned spirit-type consumables, each adding its config Value times
            // its stack count; for example, 3 items worth 10 add 30.
            foreach (var item in Info.jAccountInfo.m_dictComsumeItem) {
                if (item.Value.m_nConsumeItemCnt > 0) {
                    int type = 0;
                    ConsumeItem_config tmpConsumeCfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(item.Value.m_sConsumeItemID);
                    if (tmpConsumeCfg != null) {
                        type = tmpConsumeCfg.Type;
                    } else {
                        GameDebug.LogWarning("m_sConsumeItemID is not in word!!!________________:" + item.Value.m_sConsumeItemID);
                    }
                    if(type == (int)EConsumeItemType.eSpirit)
                        count += tmpConsumeCfg.Value * item.Value.m_nConsumeItemCnt;
                }
            }
            // Essence already on the item counts toward the need, so a refine of 40 plus 30 in the
            // bag meets a need of 70.
            if (count + EInfo.Refine < need_essence) {
                isRefine = false;
            }
        }
        Refine.SetActive(isRefine);
        return isRefine;
    }
    public void SelectedEquip(bool select) {
        Selected.gameObject.SetActive(select);
    }
    public void SetEvolution() {
        RefineCfg = ConfigMgr.getInstance().getByEntry<Refine_config>(EInfo.Quality); ;
        SetIcon(equipCfg.Icon);
        evoStep_config = ConfigMgr.getInstance().getByEntry<EvoStep_TeamLevel_config>(EInfo.Quality);
        
    }
    public void SetQuality(int quality) {
    }
    public void SetLv() {
        LevCfg = ConfigMgr.getInstance().getByEntry<EquipLevel_config>(EInfo.Level);
        if (TextLv) {
            TextLv.text = EInfo.Level.ToString();
        }
    }

    private GUIEffect gui_eff;
    public void SetEquipCfg(Equip_config cfg) {
        equipCfg = cfg;
        ContainerSys.TexContainer.single.SetSprite(cfg.Icon, Icon);
    }
    //只设置图像
    public void SetIcon(string icon) {
        ContainerSys.TexContainer.single.SetSprite(icon, Icon);
   }
    public void SetNum(int num) {
        TextLv.text = num.ToString();
    }

    public void PlayUpEffect(){
        AddEffect("coolcomplete", "Reward");
    }

    public void AddEffect(string eff, string sound="", float volume = 1.0f)
    {

        if (gui_eff == null)
        {
            gui_eff = this.gameObject.  AddComponent<GUIEffect>();
        }
        // The component is switched off while its effect, sound and volume change, and back on
        // afterwards, so it is enabled again with the new values already set.
        gui_eff.enabled = false;//先关闭effect
        gui_eff.eff = eff;
        gui_eff.sound = sound;
        gui_eff.volume = volume;
        gui_eff.enabled = true;
    }
    public void Clear() {
        TextLv.text = string.Empty;
        ContainerSys.TexContainer.single.SetSprite("Dynamic_FrameBlue_One", Icon);
        ContainerSys.TexContainer.single.SetSprite("Dynamic_Hero_BigFrame_White", FrameOver);
        index = -1;
    }
}
