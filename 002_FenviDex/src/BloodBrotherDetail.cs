/*
 * Shows the player's sworn-brother team: one card per member in a horizontal scroll list, with
 * dissolve and rename controls for the team creator. When there are no members, it shows an
 * empty-state text and a button that goes to an NPC. Awake caches child widgets by hierarchy path
 * and Start wires the buttons before the first call to SetBloodBrotherDetailInfo. Creator status
 * and the team name come from the shared Info.jBloodBrotherInfo each time they are needed.
 */
using Proto;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;

public class BloodBrotherDetail : MonoBehaviour
{
    ScrollRect m_scrollrect_group;
    Transform m_trListContent;
    Button m_btnDissolve;
    Button m_btnReName;
    Transform m_trUpInfo;
    Text m_txtEmpty;
    Button m_btnGoToNpc;
    Text m_txtBloodbrotherName;
    List<TroopMemberInfo> m_troopMemberInfoList = new List<TroopMemberInfo>();
    List<BloodBrotherDetailItem> m_detailItemList = new List<BloodBrotherDetailItem>();

    void Awake()
    {
        m_scrollrect_group   = transform.FindChild("obj_blood_brother_list/scrollrect_group").GetComponent<ScrollRect>();
        m_trListContent      = transform.FindChild("obj_blood_brother_list/scrollrect_group/content_list").GetComponent<Transform>();
        m_btnDissolve        = transform.FindChild("obj_up_info/btn_dissolve").GetComponent<Button>();
        m_btnReName          = transform.FindChild("obj_up_info/btn_changename").GetComponent<Button>();
        m_trUpInfo           = transform.FindChild("obj_up_info").GetComponent<Transform>();
        m_txtEmpty           = transform.FindChild("obj_blood_brother_list/txt_empty").GetComponent<Text>();
        m_btnGoToNpc         = transform.FindChild("btn_goto_npc").GetComponent<Button>();
        m_txtBloodbrotherName= transform.FindChild("obj_up_info/txt_bloodbrother_name").GetComponent<Text>();
        // The rename button starts hidden and is shown again only by SetBtnInfo when the player is
        // the creator.
        m_btnReName.gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start () 
    {
        InitEvent();
        // Starting with null shows the empty state until real member data is passed in.
        SetBloodBrotherDetailInfo(null);
	}
	
    private void InitEvent()
    {
        m_btnDissolve.onClick.AddListener(() =>
        {
            // The dissolve button only opens a confirmation box; the request itself goes out
            // through OnClickBtnDissolve, which is reachable from outside via DissolveBloodTeam.
            PageMsgBox page = (PageMsgBox)PageMgr.Add("MsgBox");
            page.SetTitle("UI25559");
            page.SetText(STR.Get("UI25558"));
            page.SetBtnYes("UI25560", "bloodbother_dispost");
            page.SetBtnNo("UI25561", "close_page");
        });
        m_btnReName.onClick.AddListener(() =>
        {
            OnClickBtnReName();
        });
        m_btnGoToNpc.onClick.AddListener(() =>
        {
            OnClickBtnGotoNpc();
        });
    }

    public void DissolveBloodTeam()
    {
        OnClickBtnDissolve();
    }

    void OnClickBtnGotoNpc()
    {
        CommonFun.AotuRoadOrOpenFun(true, 27);
    }

    void OnClickBtnDissolve()
    {
        GameDebug.Log("OnClickBtnDissolve");
        bool isCreater = false;
        // Only the creator sends the dissolve request, using their own team id; anyone else gets a
        // system message instead.
        isCreater = Info.jBloodBrotherInfo.JudgeSelfIsCreater();
        if(isCreater)
        {
            FenviDex.JNetClient.Obj.DissolveBloodTeam_C2S(Info.jBloodBrotherInfo.mySelfBloodTeamInfo.teamId);
        }
        else
        {
            PageMgr.AddSystemMessage("UI25694", string.Empty, string.Empty, string.Empty);
        }
    }

    void OnClickBtnReName()
    {
        GameDebug.Log("OnClickBtnReName");
        bool isCreater = false;
        isCreater = Info.jBloodBrotherInfo.JudgeSelfIsCreater();
        if(isCreater)
        {

        }
        else
        {
            PageMgr.AddSystemMessage("UI25695", string.Empty, string.Empty, string.Empty);
        }
    }

    public void SetBloodBrotherDetailInfo(List<LJBloodTeamMumber> memberList)
    {
        PageMgr.ClearScroll(m_trListContent);
        m_detailItemList.Clear();

        // The header is shown only for a non-empty list, and the empty text and NPC button only
        // for a null or empty one.
        m_trUpInfo.gameObject.SetActive(!(memberList == null || memberList.Count == 0));
        m_txtEmpty.gameObject.SetActive(memberList == null || memberList.Count == 0);
        m_txtEmpty.text = STR.Get("UI25387");
        m_btnGoToNpc.gameObject.SetActive(memberList == null || memberList.Count == 0);

        // An empty but non-null list still continues, sizing the content to zero and refreshing
        // the buttons. Null returns before SetBtnInfo, so the buttons keep their last state.
        if (memberList == null)
            return;

        int itemCount = 0;
        float itemWidth = 0f;
        foreach (LJBloodTeamMumber value in memberList)
        {
            // Null members are skipped without advancing itemCount, so the remaining cards close
            // up with no gap.
            if (value == null)
                continue;
            GameObject itemObject = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_bloodbrother_detail_item"));
            itemObject.name = "objItem_" + itemCount;

            RectTransform m_rectItem = itemObject.transform as RectTransform;
            m_rectItem.SetParent(m_trListContent);
            JUtil.InitTransform(m_rectItem);
            m_rectItem.anchorMax = new Vector2(0.5f, 1f);
            m_rectItem.anchorMin = new Vector2(0.5f, 1f);

            // Cards are laid out left to right with a 13-unit spacing; with a 200-wide card, x is
            // -480, -267 and -54 for the first three.
            float posX = -480f + (m_rectItem.rect.width + 13f) * itemCount;
            float posY = -6f;
            m_rectItem.anchoredPosition = new Vector2(posX, posY);

            BloodBrotherDetailItem script = itemObject.GetComponent<BloodBrotherDetailItem>();
            // A card without the item script is still placed and counted but never receives member
            // data.
            if (script != null)
            {
                m_detailItemList.Add(script);
                script.SetMemberInfo(value);
            }
            // After the loop this holds the right edge of the last card, which is negated below to
            // size the content horizontally.
            itemWidth = m_rectItem.anchoredPosition.x + m_rectItem.rect.width;
            itemCount++;
        }
        ((RectTransform)m_trListContent).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, -itemWidth);
        m_scrollrect_group.verticalNormalizedPosition = 1f;

        SetBtnInfo();
    }

    void SetBtnInfo()
    {
        bool isCreater = false;
        isCreater = Info.jBloodBrotherInfo.JudgeSelfIsCreater();
        m_btnDissolve.gameObject.SetActive(isCreater);
        m_btnReName.gameObject.SetActive(isCreater);

        // The team name is read from shared info on each refresh rather than from the member list.
        m_txtBloodbrotherName.text = Info.jBloodBrotherInfo.mySelfBloodTeamInfo.TeamName;
    }
}
