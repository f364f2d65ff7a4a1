using FastBuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup about a hero that can be recruited: its name, portrait and whether it is in the fight
/// team.
/// </summary>
public class PageUnlockUnitInfo : PageMgr
{
    public static PageUnlockUnitInfo obj = null;

    private int m_nUnitTableID = -1;
    private Text m_txtName;
    private DynamicSlot m_slotUnit;
    private GameObject m_objInTeam;

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        m_txtName = Any.CHILD<Text>(transform, "Name");
        m_slotUnit = Any.CHILD<DynamicSlot>(transform, "Slot");
        Transform tr = transform.Find("InTeam");
        m_objInTeam = tr != null ? tr.gameObject : null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    public void SetUnitInfo(int nUnitTableID)
    {
        m_nUnitTableID = nUnitTableID;
        if (m_txtName != null)
        {
            Unit_config cfg = ConfigMgr.getInstance().getByEntry<Unit_config>((short)nUnitTableID);
            m_txtName.text = cfg != null ? STR.Get(cfg.Name) : string.Empty;
        }
        if (m_slotUnit != null)
        {
            m_slotUnit.SetUnitID((short)nUnitTableID, 0, 0);
        }
        RefFightTeamInfo();
    }

    /// <summary>
    /// Shows whether the hero stands in the fight team (after the team changed).
    /// </summary>
    public void RefFightTeamInfo()
    {
        if (m_objInTeam == null)
        {
            return;
        }
        bool inTeam = false;
        foreach (long unitUID in Info.jAccountInfo.FightTeams)
        {
            JClass.JUnitInfo unit = Info.GetUnitInfo(unitUID);
            if (unit != null && unit.m_sUnitID == m_nUnitTableID)
            {
                inTeam = true;
                break;
            }
        }
        m_objInTeam.SetActive(inTeam);
    }
}
