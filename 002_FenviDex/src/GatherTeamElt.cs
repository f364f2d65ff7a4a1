using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mining team slot of the dwarven mine. Init numbers the slot; SetGatherInfo shows the team
/// sent to a mine (its heroes' total battle score and the points mined so far) and Harvest sends
/// the harvest request for that mine. A slot with no mine (mineUID -1) shows as empty.
/// </summary>
public class GatherTeamElt : MonoBehaviour
{
    public int index;
    public long mineUID = -1;
    public byte mineType;
    public List<long> partyUID = new List<long>();

    private Text txtIndex;
    private Text txtPower;
    private Text txtPoint;
    private Button btnHarvest;
    private GameObject objEmpty;

    void Awake()
    {
        txtIndex = Any.CHILD<Text>(transform, "txt_index");
        txtPower = Any.CHILD<Text>(transform, "txt_power");
        txtPoint = Any.CHILD<Text>(transform, "txt_point");
        btnHarvest = Any.CHILD<Button>(transform, "btn_harvest");
        Transform empty = Any.CHILD(transform, "obj_empty");
        objEmpty = empty != null ? empty.gameObject : null;
        if (btnHarvest != null)
        {
            btnHarvest.onClick.AddListener(OnClickHarvest);
        }
    }

    public void Init(int number)
    {
        if (txtIndex != null) txtIndex.text = number.ToString();
        _showEmpty(mineUID == -1);
    }

    /// <summary>
    /// A reply belongs to this slot when it is about this slot's mine, or when the slot is still
    /// empty.
    /// </summary>
    public bool Check(JClass.JMineGatherInfo info)
    {
        return mineUID == info.m_nMineUID || mineUID == -1;
    }

    public void SetGatherInfo(JClass.JMineGatherInfo info)
    {
        mineUID = info.m_nMineUID;
        mineType = info.m_byType;
        partyUID = new List<long>(info.m_listUnitUID);
        if (txtPower != null) txtPower.text = info.m_nTotalBattleScore.ToString();
        if (txtPoint != null) txtPoint.text = info.m_nGetPoint.ToString();
        _showEmpty(mineUID == -1);
    }

    /// <summary>
    /// The harvested team comes home: the slot is emptied and its heroes are free again.
    /// </summary>
    public void Harvest()
    {
        mineUID = -1;
        mineType = 0;
        partyUID.Clear();
        if (txtPower != null) txtPower.text = string.Empty;
        if (txtPoint != null) txtPoint.text = string.Empty;
        _showEmpty(true);
    }

    void OnClickHarvest()
    {
        if (mineUID != -1)
        {
            FenviDex.JNetClient.Obj.MineGatherHarvest_REQ(mineUID);
        }
    }

    private void _showEmpty(bool empty)
    {
        if (objEmpty != null) objEmpty.SetActive(empty);
        if (btnHarvest != null) btnHarvest.gameObject.SetActive(!empty);
    }
}
