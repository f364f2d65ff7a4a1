/*
 * Pointer and drag handlers for moving a hero onto the fight-team slots ex_item_1 to ex_item_3,
 * with state shared through static CommonFun fields. OnDrag marks the drag, records the dragged
 * element's parent name and unit info, and moves PageEquipment's preview under the pointer.
 * OnPointEnter records the hovered parent name and highlights its slot. OnEndDrag turns that name
 * into a slot number, asks for the hero to be assigned there and clears the shared state, so it
 * relies on OnDrag having set CurDragInfo first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using JClass;

public class UGUIEventTriggerForDrag : MonoBehaviour
{
    /// <summary>
    /// Position of the pressed element, stored only on the first begin-drag after OnEndDrag clears
    /// isRecord.
    /// </summary>
    private Vector3 oldPos;

    private bool isRecord = false;

    private bool isDragging = false;

    public void OnDrag(BaseEventData baseEventData)
    {
        PointerEventData mPointerEventData = baseEventData as PointerEventData;

        CommonFun.isDraggingTeamHero = true;

        // The dragged hero is identified by its parent object's name, the same convention
        // OnPointEnter uses for slots.
        CommonFun.curDragHeroName = mPointerEventData.pointerPress.transform.parent.name;

        RoundUnitElt item = mPointerEventData.pointerPress.GetComponent<RoundUnitElt>();

        CommonFun.CurDragInfo = item.UnitInfo;

        if (PageEquipment.Instance != null)
        {
            PageEquipment.Instance.m_goSelHero.SetActive(true);

            PageEquipment.Instance.SetSelHeroInfo(CommonFun.CurDragInfo);
            
            RectTransform rect = PageEquipment.Instance.m_goSelHero.GetComponent<RectTransform>();

            Vector3 worldPos;

            // Places the preview where the screen point meets the preview's own plane; if that
            // misses, the preview keeps its last position.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, mPointerEventData.position, mPointerEventData.pressEventCamera, out worldPos))
            {
                rect.position = worldPos;
            }
        }
    }

    public void OnBeginDrag(BaseEventData baseEventData)
    {
        PointerEventData mPointerEventData = baseEventData as PointerEventData;

        RectTransform rect = mPointerEventData.pointerPress.GetComponent<RectTransform>();
        Vector3 worldPos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, mPointerEventData.position, mPointerEventData.pressEventCamera, out worldPos))
        {
            if (!isRecord)
            {
                this.oldPos = rect.position;

                GameDebug.Log(string.Format("oldPos__;{0},{1},{2}", oldPos.x, oldPos.y, oldPos.z));
            }

            isRecord = true;
        }
    }

    public void OnEndDrag(BaseEventData baseEventData)
    {
        PointerEventData mPointerEventData = baseEventData as PointerEventData;

        RectTransform rect = mPointerEventData.pointerDrag.GetComponent<RectTransform>();

        if (CommonFun.curDragHeroName != CommonFun.curPointEnterHeroName && !string.IsNullOrEmpty(CommonFun.curPointEnterHeroName))
        {
            GameDebug.Log("OnEndDrag!!!");
        }

        // Maps the hovered name to a slot: "ex_item_2" gives 2, and any other name leaves -1, so
        // no request is made.
        int tag = -1;

        if (CommonFun.curPointEnterHeroName == "ex_item_1")
        {
            tag = 1;
        }
        else if (CommonFun.curPointEnterHeroName == "ex_item_2")
        {
            tag = 2;
        }
        else if (CommonFun.curPointEnterHeroName == "ex_item_3")
        {
            tag = 3;
        }

        GameDebug.Log("tag___:" + tag);

        if (PageEquipment.Instance != null)
        {
            PageEquipment.Instance.m_goSelHero.SetActive(false);
        }


        if (tag > 0)
        {
            OnClickFightTeam(-1, tag);
        }

		// Reset so that hovering after the drop is not treated as choosing a slot.
		CommonFun.isDraggingTeamHero = false;

		CommonFun.curDragHeroName = string.Empty;

		CommonFun.curPointEnterHeroName = string.Empty;

		isRecord = false;

        if (PageEquipment.Instance != null)
        {
            PageEquipment.Instance.m_goSelHero.SetActive(false);
        }

    }


    public void OnMove(AxisEventData eventData)
    {
        GameDebug.Log("OnMove____:" + eventData.selectedObject.transform.parent.name);
    }

    //进入
    public void OnPointEnter(BaseEventData baseEventData)
    {
        PointerEventData mPointerEventData = baseEventData as PointerEventData;

        if (CommonFun.isDraggingTeamHero)
        {
            // Acts only when entering a different parent name, so moving within one element does
            // not repeat the highlight.
            if (mPointerEventData.pointerEnter.transform.parent.name != CommonFun.curPointEnterHeroName)
            {
                GameDebug.Log("pointerEnter____;" + mPointerEventData.pointerEnter.transform.parent.name);

                CommonFun.curPointEnterHeroName = mPointerEventData.pointerEnter.transform.parent.name;

                if (PageEquipment.Instance != null)
                {
                    int tag = -1;

                    if (CommonFun.curPointEnterHeroName == "ex_item_1")
                    {
                        tag = 1;
                    }
                    else if (CommonFun.curPointEnterHeroName == "ex_item_2")
                    {
                        tag = 2;
                    }
                    else if (CommonFun.curPointEnterHeroName == "ex_item_3")
                    {
                        tag = 3;
                    }

                    // Passes a 0-based index: ex_item_1 gives 0, and a name that is not a slot
                    // gives -2.
                    PageEquipment.Instance.SetSelHeroPosHighLight(tag - 1);
                }
            }
        }
        else
        {
            if (PageEquipment.Instance != null)
            {
                PageEquipment.Instance.m_goSelHero.SetActive(false);
            }
        }
    }

    //松开
    public void OnPointUp(BaseEventData baseEventData)
    {
        if (PageEquipment.Instance != null)
        {
            PageEquipment.Instance.m_goSelHero.SetActive(false);
        }
    }

    //按下
    public void OnPointDown(BaseEventData baseEventData)
    {
        PointerEventData mPointerEventData = baseEventData as PointerEventData;
    }

    //检测英雄是否已上阵
    private bool CheckHeroPos(JUnitInfo unitInfo, int tag)
    {
        // True only when the unit already sits in the target slot, where list index i is slot i+1.
        // With FightTeams [-1, 301, -1], UID 301 and tag 2 the result is true, and
        // OnClickFightTeam then does nothing.
        var ret = false;

        if (unitInfo == null)
        {

            return false;
        }

        var fightTeams = Info.jAccountInfo.FightTeams;

        for (var i = 0; i < fightTeams.Count; i++)
        {
            if (unitInfo.m_nUnitUID == fightTeams[i])
            {
                ret = (i + 1) == tag;

                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// 出战队伍
    /// </summary>
    public void OnClickFightTeam(short sTableID, int tag)
    {
        // A negative table ID means the dragged unit's ID is used instead.
        if (sTableID < 0)
        {
            sTableID = (short)CommonFun.CurDragInfo.m_sUnitID;
        }

        if (CheckHeroPos(CommonFun.CurDragInfo, tag))
        {
            return;
        }

        if (tag > 0 && CommonFun.CurDragInfo != null)
        {
            // An occupied slot (not -1) asks for confirmation; both buttons carry a command
            // holding the unit ID and the slot, such as "changeFightTeam_changeEquip,12,3".
            // FightTeams must hold at least tag entries.
            if (Info.jAccountInfo.FightTeams[tag - 1] != -1)
            {
                var msgBox = PageMgr.AddMsgBox();
                msgBox.SetTitle("UI24307");
                msgBox.SetText("UI24308");
                msgBox.SetBtnYes(STR.Get("UI21327"), "changeFightTeam_changeEquip," + sTableID + "," + tag);
                msgBox.SetBtnNo(STR.Get("UI0118"), "changeFightTeam_OrginEquip," + sTableID + "," + tag);
                msgBox.SetBtnX(null);
            }
            else
            {
                // An empty slot is requested straight away through the network client.
                FenviDex.JNetClient.Obj.RequestHeroFightTeam(sTableID, (short)tag);
            }
        }
    }
}
