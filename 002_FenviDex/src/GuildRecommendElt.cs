/*
 * Shows one recommended guild as a list row with a join button. Awake binds the child widgets. It
 * also makes the join button send a join request for the guild stored by the latest
 * SetRecommendInfo call. SetRecommendInfo fills the icon, level, name, member count, join mode,
 * level limit and optional notice, and clears the selection frame.
 */
using ContainerSys;
using JClass;
using FenviDex;
using UnityEngine;
using UnityEngine.UI;

public class GuildRecommendElt : MonoBehaviour
{
    JGuildRecommendInfo m_infoRecom = null;
    DynamicSlot m_slot = null;              //头像        
    TextGradient m_txtJoinType = null;      //加入性质 
    Text m_txtLevel = null;                 //等级
    Text m_txtLimitLv = null;               //等级限制
    Text m_txtName = null;                  //名称
    Text m_txtNotify = null;                //公告
    Text m_txtPersonCnt = null;             //人数
    Button m_btnJoin = null;                //加入按钮
    Image m_imgSelect = null;               //选中框

    /// <summary>
    /// 单击选中
    /// </summary>
    public void OnClick()
    {

    }

    /// <summary>
    /// 选择状态
    /// </summary>
    public void SetSelectState(bool show)
    {
        m_imgSelect.gameObject.SetActive(show);
    }

    /// <summary>
    /// 设置推荐工会
    /// </summary>
    public void SetRecommendInfo(JGuildRecommendInfo infoRecom)
    {
        m_infoRecom = infoRecom;
        m_slot.SetUnitIcon(m_infoRecom.m_sUnitID);
        m_slot.SetBtnEnable(false);
        m_txtLevel.text = m_infoRecom.m_byGuildLv.ToString();
        m_txtName.text = m_infoRecom.m_strGuildName;
        // The count is formatted as current over maximum, e.g. 12 members of 30 gives "12/30"
        // inside the UI0314 text.
        m_txtPersonCnt.text = STR.Get("UI0314", m_infoRecom.m_byUserCnt + "/" + m_infoRecom.m_byUserMaxCnt);
        m_txtJoinType.text = STR.Get((m_infoRecom.m_jSetting.m_bAllJoin) ? "UI0234" : "UI0235");
        string limitLvStr = STR.Get("UI0315", m_infoRecom.m_jSetting.m_byLimitLv.ToString());
        // A limit of 0 or less replaces the numeric limit text with the UI0238 and UI0237 strings
        // joined by a space.
        if (m_infoRecom.m_jSetting.m_byLimitLv <= 0)
            limitLvStr = STR.Get("UI0238") + " " + STR.Get("UI0237");
        m_txtLimitLv.text = limitLvStr;
        // The notice text is optional. Awake leaves m_txtNotify null when no Notify child exists,
        // and Unity's object-to-bool test then skips it.
        if (m_txtNotify)
        {
            m_txtNotify.text = m_infoRecom.m_strGuildNotice;
        }
        // Every refresh clears the selection frame.
        SetSelectState(false);
    }

    protected void Awake()
    {
        m_slot = Any.CHILD<DynamicSlot>(transform, "Slot");
        m_txtLevel = Any.CHILD<Text>(transform, "Level");
        m_txtName = Any.CHILD<Text>(transform, "Name");
        m_txtPersonCnt = Any.CHILD<Text>(transform, "PersonCnt");
        m_txtJoinType = Any.CHILD<TextGradient>(transform, "JoinType");
        m_txtLimitLv = Any.CHILD<Text>(transform, "LimitLv");
        Transform tr = transform.FindChild("Notify");
        if (tr)
            m_txtNotify = tr.GetComponent<Text>();
        m_btnJoin = Any.CHILD<Button>(transform, "btn_join");
        m_imgSelect = Any.CHILD<Image>(transform, "img_select");
        // The handler reads m_infoRecom at click time, so it targets the guild from the most
        // recent SetRecommendInfo call.
        m_btnJoin.onClick.AddListener(delegate ()
        {
            JNetClient.Obj.GuildJoinReq_REQ(m_infoRecom.m_nGuildUID, -1);
        });
    }
}
