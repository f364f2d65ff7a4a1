/*
 * Keeps the client-side state of a guild war match on a tile grid and turns each server update
 * into a change to that state followed by a redraw. The state is the map and team dictionaries
 * from the base type, plus the local user, the selected tile, skill cooldown start times, a short
 * kill history and both guilds' summaries. Each change goes into the dictionaries first, and only
 * then goes to GuildWarWorld.obj or PagePlayGuildWar.obj, and only when that object exists, so the
 * data stays current with no scene open. SetMapInfo has to run first, because most tile and user
 * methods index m_dicMap and m_dicTeam directly. Several methods also read ownUser and selectTile
 * without null checks, so both must be set before moves, clicks or skills are handled.
 */
using FastBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

public class JGuildWarManager : JClass.JGuildWarMapInfo
{
    /// <summary>
    /// Summarises one guild for display; the constructor fills level, server and name, and score is
    /// filled later by SetScore.
    /// </summary>
    public class WarBasicInfo
    {
        public byte lv;
        public int score;
        public short server;
        public string name = string.Empty;

        public WarBasicInfo(JClass.JGWarResultInfo info)
        {
            this.lv = info.m_byGuildLv;
            this.server = info.m_sDBIdx;
            this.name = info.m_strGuildName;
        }
    }

    /// <summary>
    /// One kill-feed entry, kept in listHistory by UpdateHistoryInfo.
    /// </summary>
    public class WarHistory
    {
        public byte die_team;
        public byte kill_team;
        public string die_nick = string.Empty;
        public string kill_nick = string.Empty;
        public bool pvp = true;

        public WarHistory(byte killteamTo, byte dieteamTo, string killTo, string dieTo, bool pvpTo)
        {
            this.kill_team = killteamTo;
            this.die_team = dieteamTo;
            this.kill_nick = killTo;
            this.die_nick = dieTo;
            this.pvp = pvpTo;
        }
    }

    /// <summary>
    /// Donation level that GetAtkRatio passes to the config lookup for buff 1.
    /// </summary>
    public int donate_buff_1;

    public WarBasicInfo enemy_guild;

    public static bool isDoubleConnect = false;

    public bool isMatchPVPalreadyFinish;

    public bool isMatchPVPalreadyResult;

    public bool isReserveMatchPVP;

    [NonSerialized]
    public bool isSendMove;

    /// <summary>
    /// Time.timeSinceLevelLoad at which each skill's cooldown began. UseSkillPoint and
    /// UseSkillRange use slot type minus 1, while recovery and haste use the enum position of value
    /// 21 or 11.
    /// </summary>
    public float[] cool_start = new float[5];

    /// <summary>
    /// Holds 14 names in the same positions as the 14 Effect members, for example Effect.Meteo is
    /// position 2 and eff[2] is the meteor effect, so a change to one list needs the same change to
    /// the other.
    /// </summary>
    public string[] eff = new string[] { "IndicationSpot", "EyeOfMagic", "GuildWarMeteo", "Start", "SymbolScout", "Range", "IndicationArrowR", "IndicationArrowB", "Selection", "Battle", "Conquer", "Location", "Location_C", "magic_hand" };

    /// <summary>
    /// A message ID held back until CheckPVPFinish shows it after the PVP result popup, then
    /// cleared.
    /// </summary>
    public string finishMeteoMsg = string.Empty;

    public float[] increase_time = new float[] { 10, 20 };

    /// <summary>
    /// Rolling kill feed capped at four entries by UpdateHistoryInfo.
    /// </summary>
    public List<WarHistory> listHistory = new List<WarHistory>();

    public List<float> listHP = new List<float>();

    [NonSerialized]
    public bool m_bSetFirstTitle;

    [NonSerialized]
    public byte m_byMapHeight;

    [NonSerialized]
    public byte m_byMapWidth;

    /// <summary>
    /// Last seen m_byScoutSkillMoveCnt; _update_own_unit_info starts the haste cooldown when this
    /// count falls from above zero to zero.
    /// </summary>
    public int nUseSkillHasteCnt;

    public WarBasicInfo own_guild;

    /// <summary>
    /// The local player, replaced by every update for the same UID in _update_own_unit_info.
    /// </summary>
    [NonSerialized]
    public JClass.JGuildWarUser ownUser;

    /// <summary>
    /// The highlighted tile. It follows the local user's position and commander clicks, and
    /// CheckMove measures adjacency from it.
    /// </summary>
    [NonSerialized]
    public JClass.JGuildWarMapTile selectTile;

    public float[] skill_cool = new float[5];

    public enum Effect
    {
        Ping,
        Detect,
        Meteo,
        Add_User,
        Scout,
        ScoutRange,
        NextDirR,
        NextDirB,
        SelectTile,
        Battle,
        Occupy,
        Location,
        Location_C,
        Recovery
    }

    public void ActivateMeteo(byte byTeam, byte byPosX, byte byPosY)
    {
        // The cooldown restarts only for the commander on the casting team. Anyone else
        // standing on the target tile sees the hit effect instead.
        var restartCoolTime = false;
        if (Info.GuildWarManager.ownUser.m_byTeam == byTeam && Info.GuildWarManager.ownUser.m_byJob == (byte)JDict.EGWarJob.eCommander) {
            restartCoolTime = true;
        }
        else if (Info.GuildWarManager.ownUser.m_byJob != (byte)JDict.EGWarJob.eCommander && Info.GuildWarManager.ownUser.m_byPosX == byPosX &&
                 Info.GuildWarManager.ownUser.m_byPosY == byPosY && World.single) {
            World.single.ShowGuildWarMeteo();
        }

        // Runs for every viewer whatever their role: the point effect is drawn, and the target
        // tile loses its enemy list, battle flag and both counts.
        UseSkillPoint(GuildWarSkillButton.Type.Meteo, byPosX, byPosY, restartCoolTime);
        JClass.JGWarPosInfo tilePos = new JClass.JGWarPosInfo();
        tilePos.m_byPosX = byPosX;
        tilePos.m_byPosY = byPosY;
        UpdateTileDieEnemy(tilePos);
    }

    /// <summary>
    /// Ignores UID -1, teams not in m_dicTeam and users already present, so a repeated add message
    /// neither throws on Dictionary.Add nor spawns a second unit.
    /// </summary>
    public void AddUser(JClass.JGuildWarUser jUser)
    {
        if (jUser.m_nUID == -1) {
            return;
        }

        if (!m_dicTeam.ContainsKey(jUser.m_byTeam)) {
            return;
        }

        if (m_dicTeam[jUser.m_byTeam].m_dicUsers.ContainsKey(jUser.m_nUID)) {
            return;
        }

        m_dicTeam[jUser.m_byTeam].m_dicUsers.Add(jUser.m_nUID, jUser);

        _add_user_ui(jUser);
    }

    /// <summary>
    /// Tiles with m_sValue -3 or -2, or with coordinates not on the map, are skipped in both
    /// passes. The first pass stores every tile and refreshes enemy units, so all units are current
    /// before the second pass redraws any tile.
    /// </summary>
    public void AllUpdateTileInfo(List<JClass.JGuildWarMapTile> listTile)
    {
        for (int index = 0; index < listTile.Count; ++index) {
            if (listTile[index].m_sValue != -3 && listTile[index].m_sValue != -2) {
                byte byPosX = listTile[index].m_byPosX;
                byte byPosY = listTile[index].m_byPosY;
                if (m_dicMap.ContainsKey(byPosX) && m_dicMap[byPosX].ContainsKey(byPosY)) {
                    m_dicMap[byPosX][byPosY] = listTile[index];
                    _all_update_enemy_user_ui(listTile[index]);
                }
            }
        }

        for (int index = 0; index < listTile.Count; ++index) {
            if (listTile[index].m_sValue != -3 && listTile[index].m_sValue != -2) {
                byte byPosX = listTile[index].m_byPosX;
                byte byPosY = listTile[index].m_byPosY;
                if (m_dicMap.ContainsKey(byPosX) && m_dicMap[byPosX].ContainsKey(byPosY)) {
                    m_dicMap[byPosX][byPosY] = listTile[index];
                    // Moves the selection onto the new tile object, so CheckMove and later redraws
                    // read the fresh data instead of the replaced instance.
                    if (selectTile.m_byPosX == byPosX && selectTile.m_byPosY == byPosY) {
                        selectTile = listTile[index];
                    }

                    _update_tile_ui(listTile[index], false, true);
                }
            }
        }
    }

    /// <summary>
    /// Each later rule overwrites errorMsgID, so the last failing rule decides the message. For
    /// example, a non-adjacent target sets UI0817, and state 4 then replaces it with UI0819. Only
    /// the bool leaves this method.
    /// </summary>
    public bool CheckMove(JClass.JGuildWarMapTile tileInfo)
    {
        var errorMsgID = string.Empty;
        var canMove = _check_move(selectTile, tileInfo.m_byPosX, tileInfo.m_byPosY, ref errorMsgID);
        if (ownUser != null) {
            if (ownUser.m_byState == 4) {
                errorMsgID = "UI0819";
                canMove = false;
            }
            else if (ownUser.m_byState == 1) {
                errorMsgID = "UI0818";
                canMove = false;
            }

            // A running move cooldown blocks the move but keeps whatever message an earlier rule
            // set.
            if (ownUser.m_nCoolTime > 0) {
                canMove = false;
            }

            // The commander is exempt. Others may not leave a battle tile toward a tile whose team differs
            // from their own.
            if (ownUser.m_byJob != (byte)JDict.EGWarJob.eCommander && selectTile.m_bBattle &&
                ownUser.m_byTeam != tileInfo.m_byTeam) {
                errorMsgID = "UI0816";
                canMove = false;
            }
        }

        return canMove;
    }

    /// <summary>
    /// Shows the PVP result once: both flags are cleared after the popup opens, and any meteor
    /// message held for this moment follows it.
    /// </summary>
    public void CheckPVPFinish()
    {
        if (!isMatchPVPalreadyFinish) {
            return;
        }

        var pageBattleTitle = (PageBattleTitle)PageMgr.Add("PopupBattleTitle");
        pageBattleTitle.SetGuildWarPVPReward(isMatchPVPalreadyResult, 2f, ">BattleGuildWar");

        isMatchPVPalreadyFinish = false;
        isMatchPVPalreadyResult = false;

        if (finishMeteoMsg.Length > 0) {
            ShowSystemMsg(finishMeteoMsg);
            finishMeteoMsg = string.Empty;
        }
    }

    public void Click(JClass.JGuildWarMapTile tileInfo)
    {
        // Only the commander can select a tile by clicking. The previous and new tiles are both redrawn.
        if (ownUser.m_byJob != (byte)JDict.EGWarJob.eCommander) {
            return;
        }

        // The old selection is kept so it can be redrawn without its highlight. If the clicked
        // position is not on the map the selection stays, but both tiles are still redrawn.
        var jGuildWarMapTile = selectTile;
        var byPosX = tileInfo.m_byPosX;
        var byPosY = tileInfo.m_byPosY;

        if (m_dicMap.ContainsKey(byPosX) && m_dicMap[byPosX].ContainsKey(byPosY)) {
            selectTile = tileInfo;
        }

        UpdateTileInfo(jGuildWarMapTile);
        UpdateTileInfo(tileInfo);
    }

    /// <summary>
    /// Returns 1 plus the config percentage divided by 100; a config value of 15 gives 1 + 0.15 =
    /// 1.15, and 0 gives 1.
    /// </summary>
    public float GetAtkRatio()
    {
        var atkRatio = 1f;
        var buffPercent = ConfigMgrHelper.GetGuildWardBuffCalcVal(1, donate_buff_1);
        buffPercent /= 100f;
        atkRatio += buffPercent;
        return atkRatio;
    }

    /// <summary>
    /// Ping always reports 0.2. Detect, Haste and Recovery share m_nRemainSkillCoolTime1, and Meteo
    /// reads m_nRemainSkillCoolTime2. Any other type, or no ownUser, returns 0.
    /// </summary>
    public float GetSkillCoolTime(byte byBuffType)
    {
        if (ownUser == null) {
            return 0;
        }

        var remainCoolTime = 0f;
        switch ((GuildWarSkillButton.Type)byBuffType) {
            case GuildWarSkillButton.Type.Ping:
                remainCoolTime = 0.2f;
                break;
            case GuildWarSkillButton.Type.Detect:
                remainCoolTime = ownUser.m_nRemainSkillCoolTime1;
                break;
            case GuildWarSkillButton.Type.Meteo:
                remainCoolTime = ownUser.m_nRemainSkillCoolTime2;
                break;
            case GuildWarSkillButton.Type.Haste:
            case GuildWarSkillButton.Type.Recovery:
                remainCoolTime = ownUser.m_nRemainSkillCoolTime1;
                break;
        }

        return remainCoolTime;
    }

    /// <summary>
    /// Resets only the per-match flags and counters; the map, teams, history and cooldown arrays
    /// keep their contents.
    /// </summary>
    public void Init()
    {
        isSendMove = false;
        isMatchPVPalreadyFinish = false;
        isMatchPVPalreadyResult = false;
        finishMeteoMsg = string.Empty;
        nUseSkillHasteCnt = 0;
    }

    /// <summary>
    /// A user missing from the team dictionary is still removed from the world view; only an
    /// unknown team skips the UI call.
    /// </summary>
    public void RemoveUser(byte byTeam, long nUID)
    {
        if (!m_dicTeam.ContainsKey(byTeam)) {
            return;
        }

        if (m_dicTeam[byTeam].m_dicUsers.ContainsKey(nUID)) {
            m_dicTeam[byTeam].m_dicUsers.Remove(nUID);
        }

        _remove_user_ui(nUID);
    }

    public void SetBasicInfo(JClass.JGWarResultInfo own, JClass.JGWarResultInfo enemy)
    {
        own_guild = new WarBasicInfo(own);
        enemy_guild = new WarBasicInfo(enemy);
    }

    /// <summary>
    /// Clear runs on the current dictionaries before the reference swap, so any earlier object
    /// sharing them is emptied too. Passing this manager itself leaves both dictionaries empty. Map
    /// size comes from config, not from info.
    /// </summary>
    public void SetMapInfo(JClass.JGuildWarMapInfo info)
    {
        m_bSetFirstTitle = true;
        m_dicMap.Clear();
        m_dicTeam.Clear();
        listHistory.Clear();
        m_byMapWidth = ConfigMgrHelper.GetMapSizeX();
        m_byMapHeight = ConfigMgrHelper.GetMapSizeY();
        m_dicMap = info.m_dicMap;
        m_dicTeam = info.m_dicTeam;
    }

    /// <summary>
    /// CheckMove refuses every move while this value is above zero.
    /// </summary>
    public void SetOwnUserCoolTime(int nTime)
    {
        if (ownUser == null) {
            return;
        }

        ownUser.m_nCoolTime = nTime;
    }

    /// <summary>
    /// Team 1 is red and any other team is blue; for a user on team 2 with red 3 and blue 5, the
    /// own score becomes 5 and the enemy score 3.
    /// </summary>
    public void SetScore(int red_score, int blue_score)
    {
        if (own_guild == null || enemy_guild == null) {
            return;
        }

        own_guild.score = ownUser.m_byTeam == 1 ? red_score : blue_score;
        enemy_guild.score = ownUser.m_byTeam == 1 ? blue_score : red_score;
    }

    public void ShowSystemMsg(string strID)
    {
        PageMgr.AddSystemMessage(strID, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Builds every tile for x from 1 to m_byMapWidth and y from 1 to m_byMapHeight out of the
    /// config map, which must hold every one of those coordinates, and creates teams 1 and 2. With
    /// a width of 0 the map stays empty.
    /// </summary>
    public void TestInit()
    {
        m_dicMap.Clear();
        m_dicTeam.Clear();
        listHistory.Clear();

        for (byte index = 1; index <= m_byMapWidth; index += 1) {
            m_dicMap.Add(index, new Dictionary<byte, JClass.JGuildWarMapTile>());
            for (byte index2 = 1; index2 <= m_byMapHeight; index2 += 1) {
                m_dicMap[index].Add(index2, new JClass.JGuildWarMapTile(index, index2, ConfigMgrHelper.dictGuildWarMap[index][index2]));
            }
        }

        m_dicTeam.Add(1, new JClass.JGuildWarTeam());
        m_dicTeam.Add(2, new JClass.JGuildWarTeam());
    }

    /// <summary>
    /// When four entries are already stored the oldest is removed first, so the feed keeps the
    /// latest four, and the page receives only the new entry.
    /// </summary>
    public void UpdateHistoryInfo(
        string strKillNick, byte byKillTeam, JClass.JGuildWarUser jDieUser, bool bPVP)
    {
        var warHistory = new WarHistory(byKillTeam, jDieUser.m_byTeam, strKillNick, jDieUser.m_strNick, bPVP);
        if (Info.GuildWarManager.listHistory.Count >= 4) {
            Info.GuildWarManager.listHistory.RemoveAt(0);
        }

        Info.GuildWarManager.listHistory.Add(warHistory);
        if (PagePlayGuildWar.obj) {
            PagePlayGuildWar.obj.RefreshHistory(warHistory);
        }
    }

    /// <summary>
    /// The position must be on the map, since the dictionary indexer throws for a missing key. The
    /// whole tile is reset and then redrawn with enemy units shown.
    /// </summary>
    public void UpdateTileDieEnemy(JClass.JGWarPosInfo pos)
    {
        var jGuildWarMapTile = m_dicMap[pos.m_byPosX][pos.m_byPosY];
        jGuildWarMapTile.m_listEnemyInfo.Clear();
        jGuildWarMapTile.m_bBattle = false;
        jGuildWarMapTile.m_byAllyCount = 0;
        jGuildWarMapTile.m_byEnemyCount = 0;
        _update_tile_ui(jGuildWarMapTile, false, true);
    }

    /// <summary>
    /// Removes only the first entry matching the UID; the tile's counts and battle flag are left as
    /// they were.
    /// </summary>
    public void UpdateTileDieEnemy(long nUID, JClass.JGWarPosInfo pos)
    {
        var jGuildWarMapTile = m_dicMap[pos.m_byPosX][pos.m_byPosY];
        for (int index = 0; index < jGuildWarMapTile.m_listEnemyInfo.Count; ++index) {
            if (jGuildWarMapTile.m_listEnemyInfo[index].m_nEnemyUID == nUID) {
                jGuildWarMapTile.m_listEnemyInfo.RemoveAt(index);
                break;
            }
        }

        _update_tile_ui(jGuildWarMapTile, false, true);
    }

    /// <summary>
    /// Stores the tile and redraws it through the overload that highlights it and hides enemy
    /// units.
    /// </summary>
    public void UpdateTileInfo(JClass.JGuildWarMapTile jTile)
    {
        m_dicMap[jTile.m_byPosX][jTile.m_byPosY] = jTile;
        _update_tile_ui(jTile);
    }

    /// <summary>
    /// For UID -1 nothing is stored but the all-unit refresh still runs; an unknown team or user
    /// returns before any refresh. The own-unit step comes before the unit redraw so selection and
    /// cooldowns are already updated.
    /// </summary>
    public void UpdateUnitInfo(JClass.JGuildWarUser jUser, bool bMove = true)
    {
        if (jUser.m_nUID != -1) {
            if (!m_dicTeam.ContainsKey(jUser.m_byTeam)) {
                return;
            }

            if (!m_dicTeam[jUser.m_byTeam].m_dicUsers.ContainsKey(jUser.m_nUID)) {
                return;
            }

            m_dicTeam[jUser.m_byTeam].m_dicUsers[jUser.m_nUID] = jUser;
            _update_own_unit_info(jUser, bMove);
            _update_user_ui(jUser, bMove);
        }

        _all_update_user_ui();
    }

    /// <summary>
    /// HP values are copied by index, so listHP must not be longer than the user's m_listUnitInfo.
    /// A team not in m_dicTeam is treated as enemy, and its HP goes straight to the world view with
    /// nothing stored.
    /// </summary>
    public void UpdateUnitInfo(byte byTeam, long nUID, List<float> listHP)
    {
        if (nUID == -1) {
            return;
        }

        if (m_dicTeam.ContainsKey(byTeam)) {
            if (!m_dicTeam[byTeam].m_dicUsers.ContainsKey(nUID)) {
                return;
            }

            for (int index = 0; index < listHP.Count; ++index) {
                m_dicTeam[byTeam].m_dicUsers[nUID].m_listUnitInfo[index].m_fHP = listHP[index];
            }

            _update_user_ui(m_dicTeam[byTeam].m_dicUsers[nUID], false);
        }
        else {
            _update_enemy_user_ui(nUID, listHP);
        }
    }

    public void UseSkillHaste(bool bHaste)
    {
        // Only the scout gets the haste UI and message.
        if (ownUser.m_byJob != (byte)JDict.EGWarJob.eScout) {
            return;
        }

        _use_skill_ui_haste(bHaste);
        // Buff config 11 is the same entry _update_own_unit_info uses for the haste cooldown
        // length.
        var gwarBuffConfigInfo = ConfigMgrHelper.GetGuildWarBuffConfigInfo(11);
        if (gwarBuffConfigInfo != null) {
            ShowSystemMsg(gwarBuffConfigInfo.Desc);
        }
    }

    /// <summary>
    /// The slot is the Type value minus 1, so a value of 3 writes slot 2. With bRefreshCoolTime
    /// false only the effect is drawn.
    /// </summary>
    public void UseSkillPoint(GuildWarSkillButton.Type type, byte byPosX, byte byPosY, bool bRefreshCoolTime)
    {
        if (bRefreshCoolTime) {
            cool_start[(int)(type - 1)] = Time.timeSinceLevelLoad;
        }

        JClass.JGWarPosInfo pos = new JClass.JGWarPosInfo();
        pos.m_byPosX = byPosX;
        pos.m_byPosY = byPosY;
        _use_skill_ui_point(type, pos);
    }

    /// <summary>
    /// Unlike UseSkillPoint, the cooldown is always restarted here.
    /// </summary>
    public void UseSkillRange(GuildWarSkillButton.Type type, byte byPosX, byte byPosY)
    {
        cool_start[(int)(type - 1)] = Time.timeSinceLevelLoad;
        var pos = new JClass.JGWarPosInfo();
        pos.m_byPosX = byPosX;
        pos.m_byPosY = byPosY;
        _use_skill_ui_range(type, pos);
    }

    public void UseSkillRecovery(byte byTeam, long nUID, List<float> listHP)
    {
        if (ownUser.m_byTeam == byTeam && ownUser.m_nUID == nUID) {
            var coolSlot = 0;
            // Finds the position of Type value 21 in the enum's declared order and uses it as the
            // cool_start slot. If 21 is absent, coolSlot ends at the enum's length and can run past the
            // five-slot array.
            foreach (int typeValue in Enum.GetValues(typeof(GuildWarSkillButton.Type))) {
                if (typeValue == 21) {
                    break;
                }

                coolSlot++;
            }

            cool_start[coolSlot] = Time.timeSinceLevelLoad;
            // Copies config 21's cooldown into m_nRemainSkillCoolTime1, the field GetSkillCoolTime
            // reports for Recovery; the HP update and effect below run for any target.
            var gwarBuffConfigInfo = ConfigMgrHelper.GetGuildWarBuffConfigInfo(21);
            if (gwarBuffConfigInfo != null) {
                ownUser.m_nRemainSkillCoolTime1 = gwarBuffConfigInfo.CoolTime;
                ShowSystemMsg(gwarBuffConfigInfo.Desc);
            }
        }

        UpdateUnitInfo(byTeam, nUID, listHP);
        _use_skill_ui_recovery(byTeam, nUID);
    }

    private void _add_user_ui(JClass.JGuildWarUser jUser)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.AddUnit(jUser);
        }
    }

    private void _all_update_enemy_user_ui(JClass.JGuildWarMapTile jTile)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.RefreshExistEnemyUnit(jTile);
        }
    }

    private void _all_update_user_ui()
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.RefeshAllUnitCheckActive();
        }
    }

    /// <summary>
    /// The target must be exactly one orthogonal step away: from (3,3), (3,4) passes, while (4,4)
    /// sums to 2 and gets UI0817. The same tile, or coordinates not on the map, fail with no
    /// message. Negative tile values block everyone except team 1 on -9 and team 2 on -8.
    /// </summary>
    private bool _check_move(
        JClass.JGuildWarMapTile curPos,
        byte targetPosX,
        byte targetPosY,
        ref string errorMsgID)
    {
        if (curPos.m_byPosX == targetPosX && curPos.m_byPosY == targetPosY) {
            return false;
        }

        var distX = Math.Abs(curPos.m_byPosX - targetPosX);
        var distY = Math.Abs(curPos.m_byPosY - targetPosY);
        if (distX > 1 || distY > 1 || distX + distY > 1) {
            errorMsgID = "UI0817";
            return false;
        }

        if (!m_dicMap.ContainsKey(targetPosX)) {
            return false;
        }

        if (!m_dicMap[targetPosX].ContainsKey(targetPosY)) {
            return false;
        }

        var jGuildWarMapTile = m_dicMap[targetPosX][targetPosY];
        if (jGuildWarMapTile.m_sValue < 0) {
            if (jGuildWarMapTile.m_sValue == -9) {
                if (ownUser.m_byTeam == 1) {
                    return true;
                }
            }
            else if (jGuildWarMapTile.m_sValue == -8 && ownUser.m_byTeam == 2) {
                return true;
            }

            errorMsgID = "UI0816";
            return false;
        }

        return true;
    }

    private void _remove_user_ui(long nUID)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.RemoveUnit(nUID);
        }
    }

    private void _update_enemy_user_ui(long nUID, List<float> listHP)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.RefreshEnemyUnit(nUID, listHP);
        }
    }

    /// <summary>
    /// Compares the stored ownUser with the incoming copy, so it must run before
    /// _update_own_unit_info replaces ownUser. Any change restarts the timer: value 11's slot for a
    /// scout and value 21's slot for a soldier. Other jobs are untouched.
    /// </summary>
    private void _update_own_skill_cool(JClass.JGuildWarUser jUser)
    {
        if (ownUser.m_byJob == (byte)JDict.EGWarJob.eScout) {
            if (ownUser.m_nRemainSkillCoolTime1 != jUser.m_nRemainSkillCoolTime1) {
                var coolSlot = 0;
                foreach (int typeValue in Enum.GetValues(typeof(GuildWarSkillButton.Type))) {
                    if (typeValue == 11) {
                        break;
                    }

                    coolSlot++;
                }

                cool_start[coolSlot] = Time.timeSinceLevelLoad;
            }
        }
        else if (ownUser.m_byJob == (byte)JDict.EGWarJob.eSoldier && ownUser.m_nRemainSkillCoolTime1 != jUser.m_nRemainSkillCoolTime1) {
            var coolSlot = 0;
            foreach (int typeValue in Enum.GetValues(typeof(GuildWarSkillButton.Type))) {
                if (typeValue == 21) {
                    break;
                }

                coolSlot++;
            }

            cool_start[coolSlot] = Time.timeSinceLevelLoad;
        }
    }

    /// <summary>
    /// Acts only on the local user's UID. A position off the map returns after ownUser is replaced,
    /// which skips the selection redraw and the haste check.
    /// </summary>
    private void _update_own_unit_info(JClass.JGuildWarUser jUser, bool bMove)
    {
        if (jUser.m_nUID != ownUser.m_nUID) {
            return;
        }

        _update_own_skill_cool(jUser);
        ownUser = jUser;
        isSendMove = false;
        if (!m_dicMap.ContainsKey(jUser.m_byPosX)) {
            return;
        }

        if (!m_dicMap[jUser.m_byPosX].ContainsKey(jUser.m_byPosY)) {
            return;
        }

        // The selection follows the player's own tile, and the old and new tiles are both redrawn
        // so the highlight moves.
        var jGuildWarMapTile = selectTile;
        selectTile = m_dicMap[jUser.m_byPosX][jUser.m_byPosY];

        UpdateTileInfo(jGuildWarMapTile);
        UpdateTileInfo(m_dicMap[jUser.m_byPosX][jUser.m_byPosY]);

        // Only a drop from above zero to zero starts the haste cooldown and turns the haste UI
        // off; for example 2 to 0 triggers it, while 0 to 3 or 3 to 1 only records the new count.
        if (nUseSkillHasteCnt != jUser.m_byScoutSkillMoveCnt) {
            if (nUseSkillHasteCnt > 0 && jUser.m_byScoutSkillMoveCnt == 0) {
                var coolSlot = 0;
                foreach (int typeValue in Enum.GetValues(typeof(GuildWarSkillButton.Type))) {
                    if (typeValue == 11) {
                        break;
                    }

                    coolSlot++;
                }

                cool_start[coolSlot] = Time.timeSinceLevelLoad;
                var gwarBuffConfigInfo = ConfigMgrHelper.GetGuildWarBuffConfigInfo(11);
                if (gwarBuffConfigInfo != null) {
                    ownUser.m_nRemainSkillCoolTime1 = gwarBuffConfigInfo.CoolTime;
                }

                _use_skill_ui_haste(false);
            }

            nUseSkillHasteCnt = jUser.m_byScoutSkillMoveCnt;
        }
    }

    /// <summary>
    /// Used by UpdateTileInfo: highlights the tile and hides enemy units.
    /// </summary>
    private void _update_tile_ui(JClass.JGuildWarMapTile jTile)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.RefreshTile(jTile, true, false);
        }
    }

    private void _update_tile_ui(JClass.JGuildWarMapTile jTile, bool bSelect, bool bShowEnemyUser)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.RefreshTile(jTile, bSelect, bShowEnemyUser);
        }
    }

    private void _update_user_ui(JClass.JGuildWarUser jUser, bool bMove)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.RefreshUnit(jUser, bMove);
        }
    }

    private void _use_skill_ui_haste(bool bHaste)
    {
        if (PagePlayGuildWar.obj) {
            PagePlayGuildWar.obj.UseSkillHaste(bHaste);
        }
    }

    private void _use_skill_ui_point(GuildWarSkillButton.Type type, JClass.JGWarPosInfo pos)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.UseSkillPoint(type, pos);
        }
    }

    private void _use_skill_ui_range(GuildWarSkillButton.Type type, JClass.JGWarPosInfo pos)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.UseSkillRange(type, pos);
        }
    }

    private void _use_skill_ui_recovery(byte byTeam, long nUID)
    {
        if (GuildWarWorld.obj) {
            GuildWarWorld.obj.UseSkillRecovery(byTeam, nUID);
        }
    }
}

/// <summary>
/// UpdateMap passes the manager to itself, so SetMapInfo empties the dictionaries and sets the map
/// size, and TestInit then refills them from config; the reverse order would wipe the built map.
/// </summary>
public class JGuildWarManagerLocalServer
{
    public void UpdateMap()
    {
        Info.GuildWarManager.SetMapInfo(Info.GuildWarManager);
        Info.GuildWarManager.TestInit();
    }
}
