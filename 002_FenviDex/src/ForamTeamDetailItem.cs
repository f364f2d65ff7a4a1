/*
 * Shows one team's level range, a join-request button and three member cards. Awake caches child
 * references by fixed paths and sets the button label. SetTeamDetailInfo rebuilds the member area:
 * it clears the scroll content and creates one card per slot. Each card is filled from the team's
 * member list or shown as empty. A filled card shows the member's main unit in a large slot with
 * its level and captain badge, and up to two other units in small slots. Clicking the button sends
 * a join request for the team most recently passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FastBuf;
using FenviDex;

public class ForamTeamDetailItem : MonoBehaviour {

    private Image m_imgFlagBg;
    private Text m_txtFlagLv;

    private Button m_btnReqIn;
    private Text m_txtReqIn;

    private GameObject m_objTeamInfo;
    private ScrollRect m_rectTeamList;
    private Transform m_contentList;

    void Awake()
    {
        m_imgFlagBg = transform.FindChild("obj_flag_lv/img_flag").GetComponent<Image>();
        m_txtFlagLv = transform.FindChild("obj_flag_lv/txt_flag_lv").GetComponent<Text>();

        m_btnReqIn = transform.FindChild("btn_reqin").GetComponent<Button>();
        m_txtReqIn = transform.FindChild("btn_reqin/txt_reqin").GetComponent<Text>();

        m_objTeamInfo = transform.FindChild("obj_team").GetComponent<Transform>().gameObject;
        m_rectTeamList = transform.FindChild("obj_team/scrollrect_group").GetComponent<ScrollRect>();
        m_contentList = transform.FindChild("obj_team/scrollrect_group/content_list").GetComponent<Transform>();

        m_txtReqIn.text = STR.Get("UI25808");
    }

    public void SetTeamDetailInfo(TroopInfo teamInfo)
    {
        var rule = STR.Get("UI25809");
        // The localized format receives the minimum level as {0} and the maximum level as {1}.
        this.m_txtFlagLv.text = string.Format(rule, teamInfo.MinLevel, teamInfo.MaxLevel);

        // Earlier listeners are removed first, so the button sends the join request only for the
        // latest team.
        m_btnReqIn.onClick.RemoveAllListeners();
        m_btnReqIn.onClick.AddListener(() =>
            {
                OnClickReqIn(teamInfo);
            }
        );

        //show team member
        List<TroopMemberInfo> listMember = teamInfo.list;
        // Removing the old cards first keeps repeated calls from stacking duplicate cards.
        PageMgr.ClearScroll(m_contentList);

        // Exactly three cards are always created. Members beyond the third are ignored, and slots
        // with no member get an empty card.
        int maxMember = 3;
        for (int i = 0; i < maxMember; ++i)
        {
            TroopMemberInfo memberInfo = null;
            int temp = i;
            if (temp < listMember.Count)
            {
                memberInfo = listMember[i];
            }
            GameObject objTeamMemberItem = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_team_member_item"));
            objTeamMemberItem.name = "objMember_" + temp;
            RectTransform rtMemberItem = (RectTransform)objTeamMemberItem.transform;
            rtMemberItem.SetParent(m_contentList);
            UtilSys.JUtil.InitTransform(rtMemberItem);

            // Anchoring to the top centre measures posX from the middle of the content.
            rtMemberItem.anchorMin = new Vector2(0.5f, 1);
            rtMemberItem.anchorMax = new Vector2(0.5f, 1);

            // Example with a card width of 150: slot 0 sits at -240, slot 1 at 25 and slot 2 at
            // 290.
            float posX = -240 + temp * (rtMemberItem.rect.width + 115);
            float posY = -45;
            rtMemberItem.anchoredPosition = new Vector2(posX, posY);

            //add member
            GameObject objLargeUnitSlot = null;
            GameObject objCaption = null;

            objLargeUnitSlot = objTeamMemberItem.transform.FindChild("slot_item").gameObject;
            objCaption = objTeamMemberItem.transform.FindChild("img_leader").gameObject;
            GameObject objSmallUnitSlot1 = objTeamMemberItem.transform.FindChild("slot_item_small_1").gameObject;
            GameObject objSmallUnitSlot2 = objTeamMemberItem.transform.FindChild("slot_item_small_2").gameObject;

            Image imgEmpty = objTeamMemberItem.transform.FindChild("img_empty").GetComponent<Image>();
            Image imgEmpty1 = objTeamMemberItem.transform.FindChild("img_empty_1").GetComponent<Image>();
            Image imgEmpty2 = objTeamMemberItem.transform.FindChild("img_empty_2").GetComponent<Image>();

            if (imgEmpty != null && objCaption != null && objLargeUnitSlot != null)
            {
                // With no member, the card shows all three empty placeholders and hides the large
                // slot, the small slots and the captain badge.
                if (memberInfo == null)
                {
                    imgEmpty.gameObject.SetActive(true);
                    objCaption.gameObject.SetActive(false);
                    objLargeUnitSlot.gameObject.SetActive(false);

                    if (imgEmpty1 != null)
                        imgEmpty1.gameObject.SetActive(true);
                    if (imgEmpty2 != null)
                        imgEmpty2.gameObject.SetActive(true);

                    if (objSmallUnitSlot1 != null)
                        objSmallUnitSlot1.SetActive(false);
                    if (objSmallUnitSlot2 != null)
                        objSmallUnitSlot2.SetActive(false);
                }
                else
                {
                    DynamicSlot imgSmallSlot1 = objSmallUnitSlot1.GetComponent<DynamicSlot>();
                    DynamicSlot imgSmallSlot2 = objSmallUnitSlot2.GetComponent<DynamicSlot>();

                    imgEmpty.gameObject.SetActive(false);
                    objLargeUnitSlot.gameObject.SetActive(true);

                    if (imgEmpty1 != null)
                        imgEmpty1.gameObject.SetActive(false);
                    if (imgEmpty2 != null)
                        imgEmpty2.gameObject.SetActive(false);

                    if (objSmallUnitSlot1 != null)
                        objSmallUnitSlot1.SetActive(true);
                    if (objSmallUnitSlot2 != null)
                        objSmallUnitSlot2.SetActive(true);

                    // index counts the non-main units already placed. The main unit, equal to
                    // UnitId, is skipped because the large slot shows it. Example: units [10, 20,
                    // 30] with UnitId 10 put 20 in small slot 1 and 30 in small slot 2. Only the
                    // first two such units are shown.
                    int index = 0;
                    for (int j = 0; j < memberInfo.units.Count; j++)
                    {
                        int unitId = memberInfo.units[j];
                        // A non-positive id marks an empty position in the unit list.
                        if (unitId > 0)
                        {
                            //活的显示
                            if (unitId != memberInfo.UnitId)
                            {
                                if (index <= memberInfo.units.Count - 1)
                                {
                                    if (index == 0)
                                    {
                                        imgSmallSlot1.SetUnitID((short)unitId);
                                    }
                                    else if (index == 1)
                                    {
                                        imgSmallSlot2.SetUnitID((short)unitId);
                                    }
                                }
                                else
                                {
                                    if (index == 0)
                                    {
                                        imgSmallSlot1.gameObject.SetActive(false);
                                    }
                                    else if (index == 1)
                                    {
                                        imgSmallSlot2.gameObject.SetActive(false);
                                    }
                                }

                                index += 1;
                            }
                        }
                        else
                        {

                            // An empty position hides the small slots from the current index
                            // onward and shows their placeholders. Example: units [10, 20, 0] with
                            // UnitId 10 fill slot 1 with 20, then the 0 at index 1 hides slot 2.
                            if (index == 0)
                            {
                                imgSmallSlot1.gameObject.SetActive(false);
                                imgSmallSlot2.gameObject.SetActive(false);

                                if (imgEmpty1 != null)
                                    imgEmpty1.gameObject.SetActive(true);
                                if (imgEmpty2 != null)
                                    imgEmpty2.gameObject.SetActive(true);
                            }
                            else if (index == 1)
                            {
                                imgSmallSlot2.gameObject.SetActive(false);

                                if (imgEmpty2 != null)
                                    imgEmpty2.gameObject.SetActive(true);
                            }
                        }
                    }
                    if (objLargeUnitSlot != null)
                    {
                        DynamicSlot imgLargeUnitSlot = objLargeUnitSlot.GetComponent<DynamicSlot>();
                        if (imgLargeUnitSlot != null)
                        {
                            // Id and level are cast to short, so values outside the short range
                            // would wrap.
                            imgLargeUnitSlot.SetUnitID((short)memberInfo.UnitId);        //设置单位IconID
                            imgLargeUnitSlot.SetUnitLv((short)memberInfo.Level);         //设置单位等级
                        }
                    }
                    
                    if (objCaption != null)
                    {
                        // The captain badge follows IsCaption; empty cards hide it above.
                        objCaption.gameObject.SetActive(memberInfo.IsCaption);
                    }
                }
            }

        }
    }

    //截取请求加入Team
    private void OnClickReqIn(TroopInfo teamInfo)
    {
        GameDebug.Log("OnClickReqIn_____:" + teamInfo.TroopId);
        if(teamInfo == null)
        {
            return;
        }
        // Sends the join request using both the team id and the team type.
        JNetClient.Obj.ApplyJoinTroop_C2S(teamInfo.TroopId, teamInfo.TroopType);

        // Disabling the Button component and hiding its Image blocks further clicks; nothing in
        // this class turns them back on.
        m_btnReqIn.enabled = false;
        m_txtReqIn.text = STR.Get("UI25455");
        m_btnReqIn.transform.GetComponent<Image>().enabled = false;
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
