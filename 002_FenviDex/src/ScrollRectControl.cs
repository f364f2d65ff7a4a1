/*
 * When a drag ends at the bottom of the ranking list, requests the next ten entries from the
 * server. It skips the request while the page is still dragging or once the start index reaches
 * 51.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using JClass;

public class ScrollRectControl : MonoBehaviour, IEndDragHandler
{
    public Scrollbar m_scrollbar;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        //若已下拉完毕则拿下一帧获取数据
        if (m_scrollbar.value <= 0 && PageRankingList.Obj != null)
        {
            if(PageRankingList.Obj.is_Drag == true)
            {
                return;
            }
            if (Info.i_rankStart >= 51)
            {
                return;
            }
            // Runs before the equipment branch, which may still skip its request.
            PageRankingList.Obj.SetOperatorState();
            if (Info.e_rankType == EnumRankListType.PersonalEquipRank)
            {
                // The equipment ranking is requested only when i_selectUnitID is not -1.
                if (Info.i_selectUnitID != -1)
                {
                    PageRankingList.Obj.is_showModel = false;
                    // The range is start to start + 9 inclusive, so a start of 11 asks for 11 to
                    // 20.
                    FenviDex.JNetClient.Obj.GetPerEquipRankList_REQ(Info.e_rankType, Info.i_selectUnitID, Info.i_rankStart, Info.i_rankStart + 9);
                }
            }
            else
            {
                FenviDex.JNetClient.Obj.GetCommonRankList_REQ(Info.e_rankType, Info.i_rankStart, Info.i_rankStart + 9);
            }
        }
    }
}
