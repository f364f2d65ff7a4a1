/*
 * Represents one hero toggle in the ranking view. SetHeroInfo stores the hero's id and prefix
 * text, and Clicked turns a toggle that is switched on into a personal equipment ranking request
 * for that hero.
 */
using FastBuf;
using JClass;
using FenviDex;
using UnityEngine;
using UnityEngine.UI;

public class RankingHeroElt : MonoBehaviour 
{
    private int UnitID = 0;
    private string str_Prefixes = null;
    private string str_Name = null;
    private Text m_txtName;
    private Toggle toggle;

	void Start () {
	
	}

    void Awake() 
    {
        m_txtName = transform.FindChild("name").GetComponent<Text>();
        toggle = transform.GetComponent<Toggle>();
	}

    public void SetHeroInfo(Unit_config unit)
    {
        // A null unit keeps the previously stored id and prefix, which are written to the label
        // again.
        if (unit != null)
        {
            UnitID = unit.UnitID;
            str_Prefixes = unit.Prefixes;
            str_Name = unit.Name;
        }
        m_txtName.text = str_Prefixes;
    }

    public void Clicked()
    {
        // The label is white while on and blue-grey while off; a toggle turned off only changes
        // its color.
        m_txtName.color = toggle.isOn ? new Color(1,1,1) : new Color(0.42f, 0.56f, 0.7f);
        if (!toggle.isOn)
        {
            return;
        }
        m_txtName.color = toggle.isOn ? new Color(1, 1, 1) : new Color(0.42f, 0.56f, 0.7f);
        Info.i_selectUnitID = UnitID;
        Info.e_rankType = EnumRankListType.PersonalEquipRank;
        Info.i_rankStart = 1;
        if (PageRankingList.Obj != null) 
        {
            PageRankingList.Obj.is_Drag = false;
            PageRankingList.Obj.is_showModel = true;
            PageRankingList.Obj.SetActiveByWeapon();
            PageRankingList.Obj.SetScrollBarValue();            
            PageRankingList.Obj.index = 1;
            PageRankingList.Obj.OpenTabItemSelectSmall(true);
            PageRankingList.Obj.ChangeTitle(6);
        }
        // Asks for ranks from Info.i_rankStart to nine above it, so ten entries starting at rank
        // 1.
        JNetClient.Obj.GetPerEquipRankList_REQ(EnumRankListType.PersonalEquipRank,UnitID,Info.i_rankStart, Info.i_rankStart+9);
    }
}
