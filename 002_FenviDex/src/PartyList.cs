/*
 * Holds the active party as a map from slot index (0 to 2) to unit UID for whichever party type is
 * current. SetCurPartyType switches the type and refills the slots, either from team data held in
 * Info or from per-account saved settings, where each type has its own key prefix and each slot is
 * stored under prefix plus slot number. An empty slot is either absent from the map or holds -1:
 * loading skips -1 entries, while saving writes -1 for absent slots. Callers read slots, convert
 * UIDs to unit table IDs or to an arena team, and prune defeated units with CheckDisableUnit.
 */
using UnityEngine;
using System.Collections.Generic;

// 현재사용중인 파티 목록,북마크파티
public class PartyList
{
    private PartyType m_ePartyType = PartyType.Battle;

    /// <summary>
    /// GetCurPartyList returns this same dictionary object, so changes made by callers alter the
    /// party directly.
    /// </summary>
    private Dictionary<int, long> m_dicPartyList = new Dictionary<int, long>();

    //생성자
    public PartyList()
    {
        //전투
        SetCurPartyType(PartyType.Battle);
    }

    public bool existEmptySlot
    {
        get
        {
            // A free slot exists when fewer than three slots are filled or any filled slot holds
            // -1; slots {0, 2} filled gives true.
            if (m_dicPartyList.Count < 3)
                return true;

            foreach (KeyValuePair<int, long> pair in m_dicPartyList)
            {
                if (pair.Value == -1)
                    return true;
            }
            return false;
        }
    }
    // 파티 목록에 있는 천족중
    // 전투를 더이상 지속할 수 없는 상태인 천족을 목록에서 삭제한다.
    public void CheckDisableUnit()
    {
        //삭제대상 uid
        List<long> deleteUIDList = new List<long>();

        // Only Labyrinth, Abyss and GuildDun parties are pruned, each reading HP from its own
        // source; a rate of zero or less marks the unit for removal.
        if( PartyType.Labyrinth == m_ePartyType)
        {
            foreach (long unitUID in m_dicPartyList.Values)
            {
                if (Info.lbyFieldProg.GetHPRate(unitUID) <= 0.0f)
                    deleteUIDList.Add(unitUID);
            }
        }
        else if (PartyType.Abyss == m_ePartyType)
        {
            foreach (long unitUID in m_dicPartyList.Values)
            {
                if (Info.GetAbyssHPRate(unitUID) <= 0.0f)
                    deleteUIDList.Add(unitUID);
            }
        }
        else if(PartyType.GuildDun == m_ePartyType)
        {
            foreach (long unitUID in m_dicPartyList.Values)
            {
                if (Info.GuildDunHeroHpRate(unitUID) <= 0.0f)
                    deleteUIDList.Add(unitUID);
            }
        }
        

        //삭제
        foreach (long deleteUID in deleteUIDList)
        {
            // Removal runs as a second pass because a Dictionary cannot be changed while it is
            // enumerated; the break leaves the inner loop right after each Remove for the same
            // reason. A UID held in two slots is collected twice, so both slots are freed.
            foreach (KeyValuePair<int, long> pair in m_dicPartyList)
            {
                if (pair.Value == deleteUID)
                {
                    m_dicPartyList.Remove(pair.Key);
                    break;
                }
            }
        }

    }

    //현재 파티의내용을 지운다.
    public void Clear()
    {
        m_dicPartyList.Clear();
    }

    //모든파티를 지운다.
    public void DeleteAllPlayerPrefs()
    {
        //이넘 갯구를 이렇게 구하는군..
        int iEnumCount = System.Enum.GetNames(typeof(PartyType)).Length;

        // Casts ordinals 0 to count-1 to PartyType and deletes the three slot keys for each, then
        // empties the in-memory party.
        for (int iEnum = 0; iEnum < iEnumCount; ++iEnum)
        {
            for (int iPartyIdx = 0; iPartyIdx < 3; ++iPartyIdx)
            {
                //키얻고
                string szKey = GetCurPartySaveKey((PartyType)iEnum) + iPartyIdx.ToString();

                //지운다.
                PlayerSettingAccount.DeleteKey(szKey);
            }
        }

        Clear();
    }

    //현재파티의 모든내용을 구해온다.
    public Dictionary<int, long> GetCurPartyList()
    {
        return m_dicPartyList;
    }

    //현재 파티의 유횻 테이블 아이디를 구해온다.
    public List<short> GetCurPartyTableList()
    {
        // One table ID per filled slot, in the dictionary's enumeration order; units Info cannot
        // find yield -1.
        List<short> listUnitTableID = new List<short>();

        foreach (long unitUID in m_dicPartyList.Values)
        {
            listUnitTableID.Add(GetUnitTableID(unitUID));
        }

        return listUnitTableID;
    }

    public static List<short> GetUnitTableList(List<long> listUnitUID)
    {
        List<short> listUnitTableID = new List<short>();

        foreach (long unitUID in listUnitUID)
        {
            listUnitTableID.Add(GetUnitTableID(unitUID));
        }

        return listUnitTableID;
    }

    //유횻id구함
    public static short GetUnitTableID(long unitUID)
    {
        // Stays -1 when Info has no unit for the UID; otherwise the unit's table ID is narrowed to
        // short.
        short sUnitTableId = -1;

        JClass.JUnitInfo unitInfo = Info.GetUnitInfo(unitUID);
        if (unitInfo != null)
            sUnitTableId = (short)unitInfo.m_sUnitID;

        return sUnitTableId;
    }

    //지정된 인덱스의 펼쳐진 파티 목록을 얻어옴
    public Dictionary<int, long> GetFromPlayerPrabs(PartyType ePartyType)
    {
        //얻고
        return _get_from_playerPrabs(ePartyType);
    }

    public JClass.JArenaTeamInfo GetPartyAsArenaTeam()
    {
        JClass.JArenaTeamInfo partyAsArenaTeam = new JClass.JArenaTeamInfo();
        foreach (KeyValuePair<int, long> pair in m_dicPartyList)
        {
            // Slots 0, 1 and 2 go to UID1, UID2 and UID3; any other key is logged and left out.
            switch (pair.Key)
            {
                case 0: partyAsArenaTeam.m_nUnitUID1 = pair.Value; break;
                case 1: partyAsArenaTeam.m_nUnitUID2 = pair.Value; break;
                case 2: partyAsArenaTeam.m_nUnitUID3 = pair.Value; break;
                default: GameDebug.Log("invalid m_dicPartyList index " + pair.Key); break;
            }
        }
        return partyAsArenaTeam;
    }

    public long GetUnitUID(int index)
    {
        // -1 marks an empty slot, the same convention the saved settings use.
        if (m_dicPartyList.ContainsKey(index))
            return m_dicPartyList[index];

        return -1L;
    }

    public bool IsEmpty()
    {
        return m_dicPartyList.Count == 0;
    }

    public bool IsExist(long uid)
    {
        foreach (long unitUID in m_dicPartyList.Values)
        {
            if (unitUID == uid)
                return true;
        } 

        return false;
    }

    //플레이어
    public void LoadFromPlayerPrefs()
    {
        Clear();

        // Replaces the dictionary object rather than refilling it, so a reference obtained earlier
        // through GetCurPartyList no longer tracks the party.
        m_dicPartyList = _get_from_playerPrabs(m_ePartyType);
    }

    public void SaveToPlayerPrefs()
    {
        string szKey = GetCurPartySaveKey(m_ePartyType);
        // Types with no save key, such as TeamRaid, PK and AdA, are not written.
        if (szKey == string.Empty)
            return;

        //원래는 리스트로 저장했었지만
        //리스트 저장은 쿨자바에서 문제가 발생하여 따로 저장하도록 한다.
        for (int iPartyIdx = 0; iPartyIdx < 3; ++iPartyIdx)
        {
            // All three slots are written, -1 for an unfilled one: a Battle party with slots 0 and
            // 1 filled sets adv_party_unit_0 and adv_party_unit_1 to their UIDs and
            // adv_party_unit_2 to "-1".
            long unitUID = -1L;
            if( m_dicPartyList.ContainsKey( iPartyIdx ) )
                unitUID = m_dicPartyList[iPartyIdx];               

            string szNewKey = szKey + iPartyIdx.ToString();

            PlayerSettingAccount.SetString(szNewKey, unitUID.ToString());
        }
    }

    // 아군 파티.
    public void Set(int index, long unitUID)
    {
        // Any int key is accepted, but only keys 0 to 2 are saved, loaded or mapped to an arena
        // team.
        if (m_dicPartyList.ContainsKey(index))
            m_dicPartyList[index] = unitUID;
        else
            m_dicPartyList.Add(index, unitUID);
    }

    //현재 파티 타입을 변경시킨다.
    public void SetCurPartyType(PartyType partyType)
    {
        m_ePartyType = partyType;

        //라스냇타입
        if (m_ePartyType == PartyType.Lenus && Info.lenusTeamInfo != null)
        {
            // These branches write into the global Info.partyList, not necessarily this instance,
            // and only when the matching team data is non-null; with null data, Lenus, Arena_Jpqx,
            // GuildWar and Raid fall through the later checks and load from saved settings.
            Info.partyList.Set(0, Info.lenusTeamInfo.m_nUnitUID1);
            Info.partyList.Set(1, Info.lenusTeamInfo.m_nUnitUID2);
            Info.partyList.Set(2, Info.lenusTeamInfo.m_nUnitUID3);
        }
        //죽지않는 그녀들의 시련타입
        else if(m_ePartyType == PartyType.Arena_Jpqx && Info.arenaJpqxTeamInfo != null)
        {
            Info.partyList.Set(0, Info.arenaJpqxTeamInfo.m_nUnitUID1);
            Info.partyList.Set(1, Info.arenaJpqxTeamInfo.m_nUnitUID2);
            Info.partyList.Set(2, Info.arenaJpqxTeamInfo.m_nUnitUID3);
        }
        // 길드전 타입
        else if(m_ePartyType == PartyType.GuildWar && Info.guildwarTeamInfo != null)
        {
            Info.partyList.Set(0, Info.guildwarTeamInfo.m_nUnitUID1);
            Info.partyList.Set(1, Info.guildwarTeamInfo.m_nUnitUID2);
            Info.partyList.Set(2, Info.guildwarTeamInfo.m_nUnitUID3);
        }
        else if(m_ePartyType == PartyType.Raid && Info.raidPartyInfo != null)
        {
            Info.partyList.Set(0, Info.raidPartyInfo.m_nUnitUID1);
            Info.partyList.Set(1, Info.raidPartyInfo.m_nUnitUID2);
            Info.partyList.Set(2, Info.raidPartyInfo.m_nUnitUID3);
        }
        else if( m_ePartyType == PartyType.TeamRaid )
        {
            // Slot i takes the UID of the unit whose ID is listTeamRaidParty[i]; unlike PK, the
            // slots are not cleared first, so slots past the list length keep earlier units.
            for( int i = 0; i < Info.listTeamRaidParty.Count; ++i )
            {
                Info.partyList.Set( i, Info.GetUnitInfoByID( Info.listTeamRaidParty[i] ).m_nUnitUID );
            }
        }
        else if (m_ePartyType == PartyType.LabyrinthOfNew)
        {
            // LabyrinthOfNew keeps whatever Info.partyList already holds.
            PartyType keep = PartyType.LabyrinthOfNew;
            Info.partyList.m_dicPartyList = Info.partyList.GetCurPartyList();
            Info.partyList.m_ePartyType = keep;
        }
        else if (m_ePartyType == PartyType.Labyrinth)
        {
            Info.partyList.Clear();
        }
        else if (m_ePartyType == PartyType.PK)
        {
            // PK starts empty, then fills slots in list order, so only as many slots as
            // listPKParty has entries are set.
            Info.partyList.Clear();
            for (int i = 0; i < Info.listPKParty.Count; ++i)
            {
                Info.partyList.Set(i, Info.GetUnitInfoByID(Info.listPKParty[i]).m_nUnitUID);
            }
        }
        else if (m_ePartyType == PartyType.AdA)
        {
            for (int i = 0; i < Info.listAdAParty.Count; ++i)
            {
                Info.partyList.Set(i, Info.GetUnitInfoByID(Info.listAdAParty[i]).m_nUnitUID);
            }
        }
        else
        {
            // Every type without a branch above, including Battle from the constructor, reloads
            // its slots from saved settings.
            LoadFromPlayerPrefs();
        }
    }

    //=========================================================================
    //변경된 파티에 따라 세이브 키 값이 바뀌어야 해서 작업국 테이블에 넣는 방식이 아닌
    //어쩔수 없이 코드를 작성했음.
    static private string GetCurPartySaveKey(PartyType type)
    {
        //키값을 구한다.
        string szKey = string.Empty;
        // Types missing from the switch get string.Empty, which both save and load treat as not
        // persisted. LabyrinthOfNew slot 0 is stored under lbyofnew_party_unit0, without the
        // trailing underscore that the Battle, Labyrinth, Arena and other unit_ prefixes have.
        switch (type)
        {
            case PartyType.Battle: szKey = "adv_party_unit_"; break;
            case PartyType.Labyrinth: szKey = "lby_party_unit_"; break;
            case PartyType.Arena_1: szKey = "arena_party_1_unit_"; break;
            case PartyType.Arena_2: szKey = "arena_party_2_unit_"; break;
            case PartyType.Arena_3: szKey = "arena_party_3_unit_"; break;
            case PartyType.Abyss: szKey = "abyss_party_unit_"; break;
            case PartyType.DwarvenMine: szKey = "dwarven_party_unit_"; break;
            case PartyType.DwarvenRob: szKey = "dwarven_rob_party_unit_"; break;
            case PartyType.Lenus: szKey = "lenus_party_"; break;
            case PartyType.Arena_Jpqx: szKey = "arena_jpqx_party_"; break;
            case PartyType.GuildWar: szKey = "guild_war_party_unit_"; break;
            case PartyType.Raid: szKey = "raid_party_"; break;
            case PartyType.BattleBoss: szKey = "adv_party_unit_boss_"; break;
            case PartyType.BattleMonster: szKey = "adv_party_unit_monster_"; break;
            case PartyType.GuildDun: szKey = "guild_dun_party_"; break;
            case PartyType.LabyrinthOfNew: szKey = "lbyofnew_party_unit"; break;
            
        }
        return szKey;
    }

    private Dictionary<int, long> _get_from_playerPrabs(PartyType ePartyType)
    {
        Dictionary<int, long> party = new Dictionary<int, long>();

        //세이브 키를 구하고
        string szKey = GetCurPartySaveKey(ePartyType);
        if (szKey == string.Empty)
            return party;

        //무식하게다 얻어서 세팅한다.
        for (int iPartyIdx = 0; iPartyIdx < 3; ++iPartyIdx)
        {
            string szNewKey = szKey + iPartyIdx.ToString();

            //없으면 디폴트값으로 들어감..따로 커스덤한 디폴트값이 필요할땐
            //코딩으로 그냥 기본값을 세팅해주도록 하자
            string szValue = PlayerSettingAccount.GetString(szNewKey, "-1");
            // A missing key yields "-1" and is skipped, so the result holds only filled slots and
            // its Count can be below three; a stored value that is not a number makes long.Parse
            // throw.
            long lUID = long.Parse(szValue);

            if (lUID == -1L) continue;

            party.Add(iPartyIdx, lUID);
        }

        return party;
    }
}
