/*
 * JRaidRewardSlot finds the DynamicSlot of a raid reward cell, and JRaidLvObj binds one raid level
 * button to its Raid_config row. A click on the button hands the row's raid id to PageRaid.obj.
 * CheckReqLevel refuses that id while the account level is below the row's level, and Show and
 * Hide slide an active button with a self-removing tween.
 */
using FastBuf;
using JClass;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 레이드 보상칸의 슬롯을 초기화하고 보관합니다.
/// </summary>
public class JRaidRewardSlot
{
    #region 상태
    DynamicSlot m_slot = null;
    SwapElt m_swapElt = null;

    public DynamicSlot slot { get { return m_slot; } }
    #endregion

    #region 초기화
    public void Init(Transform tr)
    {
        Transform trRaidSlot = tr;
        SwapElt swap = tr.GetComponent<SwapElt>();
        if (swap != null)
        {
            // When a SwapElt is present, the transform returned by its Init is searched for the
            // DynamicSlot instead of tr itself.
            trRaidSlot = swap.Init();
        }
        m_slot = trRaidSlot.GetComponent<DynamicSlot>();
        m_slot.SetBtnEnable(false);
    }
    #endregion
}

public class JRaidLvObj
{
    #region 오브젝트
    private GameObject m_obj;
    private Text m_txtName;
    #endregion

    #region 상태
    private byte m_lv;
    private short m_sRaidID = -1;
    #endregion

    #region 싱글톤으로 관리하지 말 것..
    public JRaidLvObj(GameObject objLv, Raid_config raidCfg)
    {
        m_sRaidID = (short)raidCfg.RaidID;
        // Convert.ToByte throws when RaidLv falls outside 0 to 255.
        m_lv = System.Convert.ToByte(raidCfg.RaidLv);
        m_obj = objLv;
        m_obj.GetComponent<Button>().onClick.AddListener(
            () => { OnClick(); });
        m_txtName = Any.CHILD<Text>(m_obj.transform, "Text");
        m_txtName.text = STR.Get(raidCfg.GradeName);
    }

    /// <summary>
    /// 레벨 조건 미달인 경우 레이드 ID 처리
    /// </summary>
    public bool CheckReqLevel(short sRaidID)
    {
        bool bRet = true;
        // Only a matching raid id is checked. For example, a row needing level 30 with an account
        // at level 25 shows UI0841 with 30 and returns false.
        if (m_sRaidID == sRaidID && m_lv > Info.accountLv)
        {
            PageMgr.AddSystemMessage(STR.Get("UI0841", m_lv.ToString()), string.Empty,
                string.Empty, string.Empty);
            bRet = false;
        }
        return bRet;
    }

    public void Hide()
    {
        if (m_obj.activeSelf == false)
        {
            return;
        }
        TweenUIPosition tw;
        tw = m_obj.AddComponent<TweenUIPosition>();
        tw.autoDestory = true;
        tw.Add(new TweenPoint(0, 0, 0.2f));
        tw.algType = TweenUI.Alg.Faster;
        tw.BeginTween();
    }

    public void OnClick()
    {
        if (PageRaid.obj != null)
        {
            PageRaid.obj.SetRaidID(m_sRaidID);
        }
    }

    public void Show(int idx)
    {
        if (m_obj.activeSelf == false)
        {
            return;
        }
        TweenUIPosition tw;
        tw = m_obj.AddComponent<TweenUIPosition>();
        tw.autoDestory = true;
        // The second value grows by 65 per index: idx 0 tweens to 65 and idx 2 to 195, over 0.3
        // seconds. Hide sends the button back to 0 and 0.
        tw.Add(new TweenPoint(0, 65.0f * (idx + 1), 0.3f));
        tw.algType = TweenUI.Alg.Slower;
        tw.BeginTween();
    }
    #endregion
}
