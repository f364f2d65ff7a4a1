/*
 * Pools the gold coins and item pickups that fly out in a battle and keeps the running gold total.
 * AddGold reuses inactive coins from flyGolds and fetches more when none are free. AddItem only
 * reuses the fixed flyItems array and drops the request when all are busy. Awake publishes single
 * and cam for other code, and Start destroys the manager unless the world is a non-lobby battle
 * with PagePlayDungeon present.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 掉落物管理
/// </summary>
public class FlyManager : MonoBehaviour
{
    public static Camera cam = null;
    public static FlyManager single;
    public FlyItem[] flyItems;
    public List<FlyGold> flyGolds = new List<FlyGold>();
    static public Vector3 TARGET_GOLD;
    static public Vector3 TARGET_ITEM;
    private bool already_build;
    private int sumGold;
    public int SumGold
    {
        get { return this.sumGold; }
        set { this.sumGold = value; }
    }
    /// <summary>
    /// Credits every active coin at once: each adds its Amount to SumGold and refreshes the dungeon
    /// gold text. The reward panel gets a freshly constructed JDropInfo plus the money list.
    /// </summary>
    public void FastGetAllGold()
    {
        JDropInfo reward = new JDropInfo();
        List<JClass.JMoneyInfo> lijMoney = new List<JClass.JMoneyInfo>();

        int tooMuch = 0;
        foreach (FlyGold fg in this.flyGolds)
        {
            if (fg.gameObject.activeSelf == false)
            {
                continue;
            }

            // tooMuch counts every active coin, so the money list stops at four entries while the
            // total still includes all of them.
            if (tooMuch < 4)
            {
                JClass.JMoneyInfo jMoney = new JClass.JMoneyInfo();
                jMoney.m_byRewardType = 52;
                jMoney.m_nGetValue = fg.Amount;
                jMoney.m_nRewardValue = 0;
                lijMoney.Add(jMoney);
            }
            tooMuch++;
            single.SumGold += fg.Amount;
            PagePlayDungeon.obj.txtGoldAmount.text = single.SumGold.ToString();
        }

        //掉落界面显示内容
        RewardEffectUI.SetRewardInfo(reward, lijMoney, -1);
    }

    public void AddGold(Vector3 center, int gold, int piece)
    {
        if (gold == 0)
        {
            return;
        }
        Vector3 setTo = Vector3.zero;

        // Each coin gets gold/piece, at least 1, and the last coin takes what is left, so the
        // coins always add up to gold; e.g. gold 10 and piece 3 give coins of 3, 3 and 4.
        int slice = Mathf.Max(1, gold / piece);

        for (int i = 0; i < piece; ++i)
        {
            Vector2 addt = Random.insideUnitCircle * 0.3f;
            setTo.x = center.x + addt.x;
            setTo.z = center.z + addt.y;
            setTo = World.grid.GetVector3(setTo);
            setTo.y += 0.200f;

            int coinGold = slice;
            if (i == piece - 1)
            {
                coinGold = gold;
            }
            else
            {
                gold -= slice;
            }

			FlyGold item = this._get_free_gold();
			item.Fire(setTo, coinGold);
        }
    }
    public void AddItem(Vector3 center, Vector3 euler)
    {
		FlyItem item = this._get_free_item();
		if (item == null)
		{
			return;
		}

        this._build_target_pos();
        Any.ChangeLayer(item.transform, 8);
        item.Fire(center, euler);
    }

    /// <summary>
    /// Sets TARGET_GOLD to the hero's core position and TARGET_ITEM to a world point 8 units deep
    /// in the fly camera. That point sits under the first portrait image as the UI camera sees it.
    /// Returns early when already_build is set.
    /// </summary>
    void _build_target_pos()
    {
        if (this.already_build)
        {
            return;
        }
        Camera camUI = PageMgr.GetUICam();
        Vector3 ssp = World.mainHero.transform.position;
        ssp = camUI.WorldToViewportPoint(ssp);
        ssp.y += 1f;

        ssp = PagePlayDungeon.obj.imgPortrait[0].transform.position;
        Vector3 itemssp = camUI.WorldToViewportPoint(ssp);
        itemssp.z = 8f;
        TARGET_GOLD = World.mainHero.core.position;
        TARGET_ITEM = cam.ViewportToWorldPoint(itemssp);
    }

    /// <summary>
    /// Returns the first inactive pooled coin. Otherwise it takes a new WorldGold object and keeps
    /// it in flyGolds only if it has a FlyGold, returning null if not.
    /// </summary>
    FlyGold _get_free_gold()
    {
        foreach (FlyGold insect in this.flyGolds)
        {
            if (insect.gameObject.activeSelf == false)
            {
                return insect;
            }
        }
        GameObject go = UnitContainer.single.GetWorldObject("WorldGold");
        FlyGold fg = go.GetComponent<FlyGold>();
        if (fg)
        {
            this.flyGolds.Add(fg);
        }
        return fg;
    }
    FlyItem _get_free_item()
    {
        foreach (FlyItem insect in this.flyItems)
        {
            if (insect.gameObject.activeSelf == false)
            {
                return insect;
            }
        }
        GameDebug.Log("<color=#ff0000>Too many item!</color>");
        return null;
    }

    void Awake()
    {
        FlyManager.single = this;
        cam = this.transform.FindChild("Camera").GetComponent<Camera>();
        FlyItem.accItem = 0;
    }
    void OnDestroy()
    {
        FlyManager.single = null;
    }
    void Start()
    {
        bool keep = !World.single.isLbyBattle && World.single.eWorldType == World.Type.Battle;
        keep &= PagePlayDungeon.obj != null;

        if (!keep)
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
