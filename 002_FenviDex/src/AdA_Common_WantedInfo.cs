/*
 * Fills a wanted-info panel. Awake caches five drop slots and two money displays from fixed child
 * paths, so it must run before SetWantedID. SetWantedID hides every slot, then for a positive ID
 * reads the wanted entry and its dungeon config, shows up to five drop rewards with their amounts
 * set to 0, and sets the stamina cost and the point reward. An ID of zero or below shows both
 * values as 0.
 */
using UnityEngine;

public class AdA_Common_WantedInfo : MonoBehaviour
{
	protected void Awake()
	{
		for( int x=0 ; x < 5 ; ++x)
		{
			// Child slots are numbered from 1, so x = 0 finds "BossDrop/slot1".
			m_slotDrop[x] = transform.FindChild("BossDrop/slot" + (x+1).ToString()).GetComponent<DynamicSlot>();
		}
		m_costStamina = transform.FindChild("Stamina").GetComponent<MoneyInfo>();
		m_getAdAPoint = transform.FindChild("AdAPoint").GetComponent<MoneyInfo>();
	}

	public void SetWantedID(int nID)
	{
		// Slots are hidden first so that a shorter reward list leaves no slots showing from the
		// previous ID.
		for ( int i = 0; i < 5; i++)
		{
			m_slotDrop[i].gameObject.SetActive(false);
		}
		int costStamina = 0;
		int rewardExp	= 0;

		if ( nID > 0 )
		{
			FastBuf.Wanted_config cfgWanted = ConfigMgr.getInstance().getByEntry<FastBuf.Wanted_config>( nID );
			// Both early returns happen after the slots are hidden, so the money displays keep
			// whatever they showed before.
			if ( cfgWanted == null )
			{
				GameDebug.LogError("Invalid Wanted ID | " + nID);
				return;
			}
			// Index 0 of the parsed list is used as the money type and index 2 as the amount, so
			// Prestige_New must give at least three values.
			var strExps		= StrParser.ParseDecIntListEx( cfgWanted.Prestige_New, 0);
			FastBuf.TeamDun_config cfgDung = ConfigMgr.getInstance().getByEntry<FastBuf.TeamDun_config>( cfgWanted.RaidID );
			if ( cfgDung == null )
			{
				GameDebug.LogError("Nonsense Dungeon Info");
				return;
			}
			costStamina	= cfgWanted.Gogi;
			rewardExp	= strExps[2];

			FastBuf.Monster_config cfgMonster = ConfigMgr.getInstance().getByEntry<FastBuf.Monster_config>( cfgDung.TeamDunBossID );
			var	listReward = ConfigMgrHelper.GetRewardFromString( cfgWanted.Drop_itemID );
			// List안의 Reward들을 일단 0으로 만듬.
			foreach( var reward in listReward)
			{
				reward.m_nRewardValue = 0;
			}
			var nRewardListSize = listReward.Count;
			// Rewards past the fifth are dropped, because the slot array has only five entries.
			for ( int i = 0; i < nRewardListSize && i < 5; i++)
			{
				m_slotDrop[i].gameObject.SetActive(true);
				m_slotDrop[i].Init();
				m_slotDrop[i].SetRewardInfo( listReward[i] , false );
			}
			m_costStamina.SetMoneyInfo(JClass.EMoneyType.eGogi, costStamina, STR.Get("UI21831") );
			m_getAdAPoint.SetMoneyInfo((JClass.EMoneyType)strExps[0], rewardExp, STR.Get("UI21832") );
		}
		else
		{
			m_costStamina.SetMoneyInfo(JClass.EMoneyType.eGogi, 0, STR.Get("UI21831") );
			m_getAdAPoint.SetMoneyInfo(JClass.EMoneyType.eRenownExp, 0, STR.Get("UI21832") );
		}
	}


	MoneyInfo		m_costStamina;
	MoneyInfo		m_getAdAPoint;
	DynamicSlot[]	m_slotDrop = new DynamicSlot[5];
}
