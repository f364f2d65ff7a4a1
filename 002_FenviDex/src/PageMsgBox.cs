/*
 * Shows a modal message box and turns its button clicks into string commands. Other code sets it
 * up either with prefixed option strings through InterpretOption or directly with the SetBtn and
 * SetConfirm methods. Each setter binds Yes, No, the close X and the single-confirm button to a
 * command string or a handler. Most handlers then remove the box through PageMgr. ExcuteCommand
 * splits a command at commas, matches the first field, and sends a network request, calls another
 * page, or changes scene; unmatched commands and those that break out go on to the base Page
 * handler. The static obj points at the most recently enabled box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using FenviDex;
using JEvtSys;
using JClass;
using JDict;
using FastBuf;
using ClientStage;

public class PageMsgBox : Page
{
    /// <summary>
    /// Set in OnEnable, so it refers to the most recently enabled message box. OnDestroy clears it
    /// only while it still points at the box being destroyed.
    /// </summary>
    public static PageMsgBox obj;

    private RectTransform mObjBoard;
    private Button m_btnNo;
    private Button m_btnClose;
    public Button m_btnYes;
    public Button m_btnYesOnly;
    private RectTransform m_objInner;
    private Text m_txtBtnNo;
    private Text m_txtInfo;
    private Text m_txtTitleName;
    private Text m_txtBtnYes;
    private Text m_txtBtnYesOnly;
    private RectTransform m_rtrBtnNoRoot;
    private RectTransform m_rtrBtnYesRoot;
    private Toggle m_btnToggle;

    /// <summary>
    /// Callback type for SetBtnEvent. OnClickOkBtn passes this page's GameObject.
    /// </summary>
    public delegate void VoidDelegate(GameObject go);
    /// <summary>
    /// Stored by SetBtnEvent and invoked by OnClickOkBtn. When it is null, the click only removes
    /// the page.
    /// </summary>
    public VoidDelegate _OkCallBack;
    public VoidDelegate _CancelCallBack;

    /// <summary>
    /// Set to true only by SetIsAutoClose(true, ...). It is read back through GetMsgBoxType.
    /// </summary>
    private bool isTroopRequestFight = false;
    /// <summary>
    /// Target account for the guild kick, master delegate and vice-chairman commands. It must be
    /// assigned before those commands arrive, because their helpers read m_nAccountUID from it
    /// without a check.
    /// </summary>
    public JGuildUserInfo infoPerson;

    /// <summary>
    /// Dispatches on the first comma-separated field. The remaining fields are parsed positionally
    /// inside each case. Cases that return are fully handled here. Cases that break, and any
    /// keyword with no case, continue to the team-raid check and then base.ExcuteCommand with cmd,
    /// which some cases rewrite first.
    /// </summary>
    public override void ExcuteCommand(string cmd)
    {
        // Example: "finish_wanted_discovery,4" gives temp[0] "finish_wanted_discovery" and temp[1]
        // "4". A case that reads a field beyond the end of temp throws IndexOutOfRangeException,
        // and a non-numeric field makes the Convert and Parse calls throw.
        string[] temp = cmd.Split(',');

        switch (temp[0])
        {
            case "labyrinth_cancel":
                {
                    // Rewrites the command and breaks instead of returning. Base.ExcuteCommand
                    // therefore receives ">GreatMaze" rather than the original keyword.
                    cmd = ">GreatMaze";
                    break;
                }
            case "finish_buy_gogi":
                {
                    TopBar.obj.FinishBuyGogi();
                    return;
                }
            case "finish_buy_gold":
                {
                    // The second field is parsed as Int16, so "finish_buy_gold,2" calls
                    // FinishBuyGold(2). A value outside the short range throws before any request
                    // is made.
                    TopBar.obj.FinishBuyGold(Convert.ToInt16(temp[1]));
                    return;
                }

            case "finish_reset_wanted_discovery_cd":
                {
                    JNetClient.Obj.WantedDiscoveryClearCD_REQ();
                    return;
                }
            case "finish_wanted_discovery":
                {
                    JNetClient.Obj.WantedDiscovery_REQ(Convert.ToInt16(temp[1]));
                    return;
                }
            case "finish_abandon_wanted_discovery":
                {
                    // The multiple-reward page is removed first when it exists, and only then is
                    // the reward request sent with false as its second argument.
                    if ( null != PageMultipleReward.obj )
                        PageMgr.RemoveTop( PageMultipleReward.obj );

                    JNetClient.Obj.WantedDiscoveryReward_REQ(Convert.ToInt16(temp[1]), false);
                    return;
                }

            case "finish_get_turn_card_reward":
                {
                    JNetClient.Obj.TeamBossGetRandomAward_REQ(Convert.ToInt16(temp[1]), Convert.ToInt32(temp[2]));
                    return;
                }

            case "finish_buy_consume_item":
                {
                    FinishBuyConsumeItem(Convert.ToInt16(temp[1]), Convert.ToInt32(temp[2]));
                    return;
                }

            case "finish_refresh_shop":
                {
                    // PageShop takes priority. The AdA shop is refreshed only when no PageShop is
                    // open, and when neither is open nothing happens.
                    if (null != PageShop.obj)
                    {
                        PageShop.obj.FinishRefresh();
                    }
                    else if (null != PageAdA_Shop.obj)
                    {
                        PageAdA_Shop.obj.FinishRefresh();
                    }
                    return;
                }

            case "finish_buy_cooltime_init":
                {
                    PageArena.obj.FinishBuyCoolTimeInit();
                    return;
                }

            case "finish_buy_arena_play_cnt":
                {
                    PageArena.obj.FinishBuyArenaPlayCnt();
                    return;
                }

            case "finish_buy_lenus_play_cnt":
                {
                    PageLenus.obj.FinishBuyLenusPlayCnt();
                    return;
                }
            case "finish_buy_elite_dun_init":
                {
                    PageDunInfo.obj.FinishBuyEliteDunInit();
                    return;
                }
            case "finish_buy_raid_play_cnt":
                {
                    PageRaid.obj.FinishBuyRaidPlayCnt();
                    return;
                }
            case "next_arena_set_party":
                {
                    PageArenaSetParty.obj.NextParty();
                    return;
                }
            case "finish_arena_set_defence_party":
                {
                    return;
                }

            case "finish_start_arena":
                {
                    PageArenaSetParty.obj.FinishStartArena();
                    return;
                }

            case "guild_skill_select":
                {
                    // Breaks after sending, so the unchanged string, for example
                    // "guild_skill_select,3", also reaches base.ExcuteCommand.
                    JNetClient.Obj.GuildSkillIdxSel_REQ(Convert.ToByte(temp[1]));
                    break;
                }

            case "guild_skill_lv_up":
                {
                    JNetClient.Obj.GuildGongbangSkillLvUp_REQ(Convert.ToByte(temp[1]));
                    break;
                }

            case "guild_quit":
                {
                    JNetClient.Obj.GuildWithdrawal_REQ();
                    return;
                }

            case "gahter_harvest":
                {
                    JNetClient.Obj.MineGatherHarvest_REQ(Convert.ToInt64(temp[1]));
                    return;
                }
            case "finish_abyss_reset":
                {
                    PageSelectZone.obj.FinishAbyssReset();
                    return;
                }
            case "finish_guild_out":
                {
                    FinishGuildKick();
                    return;
                }
            case "finish_up_voicechairman":
                {
                    FinishUpVoiceChairman();
                    return;
                }
            case "finish_down_voicechairman":
                {
                    FinishDownVoiceChairman();
                    return;
                }
            case "guild_accuse":
                {
                    GuildAccuse(Convert.ToInt64(temp[1]));
                    return;
                }
            case "finish_delegate_master":
                {
                    FinishDelegateMaster();
                    return;
                }
            case "guild_war_change_position":
                {
                    // The second field is parsed as int and the third as byte. A third field above
                    // 255 makes byte.Parse throw, and the request is not sent.
                    JNetClient.Obj.GWarJobChange_REQ(int.Parse(temp[1]), byte.Parse(temp[2]));

                    return;
                }
            case "guild_war_match_cancel":
                {
                    // Any existing waiting page is closed and a fresh one opened before the cancel
                    // request goes out. Its timeout_cmd is set to "nothing", so this wait carries
                    // its own timeout command.
                    if (null != PageWaiting.obj)
                        PageMgr.OperateWattingPage(false);

                    PageWaiting waiting = PageMgr.OperateWattingPage(true);
                    waiting.timeout_cmd = "nothing";

                    JGuildClient.Obj.GWarMatchCancel_REQ();
                    return;
                }
            case "battle_guild_war_exit":
                {
                    // The leave request and shutdown are sent only over a live guild connection.
                    // The Guild scene is loaded in every case, connected or not.
                    if (JGuildClient.Obj != null && JGuildClient.Obj.IsConnected())
                    {
                        JGuildClient.Obj.GWarBattleLeave_REQ();
                        JGuildClient.Obj.Shutdown("Client Shutown Connect");
                    }
                    
                    PageMgr.LoadScene("Guild", string.Empty);
                    return;
                }

            case "open_charge":
                {
                    PageMgr.Add("PopupVIP");
                    return;
                }
            case "finish_buy_confirm":
                {
                    // The second field selects the purchase kind and the third is an int id, as in
                    // "finish_buy_confirm,dimension,5". Any other kind falls through the inner
                    // switch and does nothing.
                    switch (temp[1])
                    {
                        case "vip_product":
                            {
                                PageVIP.obj.FinishBuyVIPProduct(int.Parse(temp[2]));
                                break;
                            }
                        case "dimension":
                            {
                                PageDimension.FinishPurchase(int.Parse(temp[2]));
                                break;
                            }
                    }

                    return;
                }
            case "do_account_link":
                {
                    // Marks the options page as having received a successful reply, when that page
                    // is open. Nothing else is sent.
                    if (PageSystemOption.obj != null)
                    {
                        PageSystemOption.obj.recieveAck = true;
                        PageSystemOption.obj.recieveError = JError.eFRET_OK;
                    }
                    return;
                }
            case "logout":
                {
                    // The order is logout, then fetch the Home entry from SceneContainer, then
                    // load the scene, then drop the cached Home entry.
                    Info.ExternLogout();
                    SceneContainer.single.Get( "Home", string.Empty );
                    SceneManager.LoadScene( "Home" );
                    SceneContainer.single.RemoveCache( "Home", string.Empty );
                    return;
                }
            case "app_restart":
                {
                    return;
                }
            case "cancel_login":
                {
                    if (PageHome.obj != null)
                    {
                        PageHome.obj.LoginFail(false, string.Empty);
                    }
                    return;
                }
            case "account_withdraw":
                {
                    JNetClient.Obj.AccountWithdraw_REQ();
                    return;
                }
            case "guild_disperse_confirm":
                {
                    JNetClient.Obj.GuildDisperse_REQ();
                    return;
                }
            case "check_create_bloodbrother":
                {
                    PageBloodBrotherCreate page = (PageBloodBrotherCreate)PageMgr.Add("PopupBloodBrotherCreate");
                    return;
                }
            case "move_review":
                {
                    // Opens the URL carried in the second field, so that URL must contain no
                    // commas. It then stores 3 under "check_review", where the cancel case stores
                    // 2.
                    Application.OpenURL(temp[1]);
                    PlayerSettingAccount.SetInt("check_review", 3);
                    return;
                }
            case "cancel_review":
                {
                    PlayerSettingAccount.SetInt("check_review", 2);
                    // Rewrites cmd to "nothing" and breaks, so base.ExcuteCommand gets "nothing"
                    // instead of "cancel_review".
                    cmd = "nothing";
                    break;
                }
            case "start_tutorial_battle":
                {
                    JNetClient.Obj.StartTutorialBattle();
                    // Both this case and enter_contents_gate break instead of returning, so
                    // base.ExcuteCommand receives the same command after the request is sent.
                    break;
                }
            case "enter_contents_gate":
                {
                    JNetClient.Obj.EnterContentsGate();
                    break;
                }
            case "open_vip_benefit":
                {
                    PageVIP page = (PageVIP)PageMgr.Add("PopupVIP");
                    if (page != null)
                    {
                        page.ChangeInfo(byte.Parse(temp[1]));
                    }
                    break;
                }
            case "recipt_carnival_evt_reward":
                {
                    JNetClient.Obj.EventRewardRecipt_REQ(short.Parse(temp[1]), byte.Parse(temp[2]), byte.Parse(temp[3]));
                    return;
                }
            case "move_guild":
                {
                    JNetClient.Obj.GuildList_REQ();
                    // Requests the guild list and registers "open_guild" as a callback for ack 79
                    // in CommandMgr, so the guild page is opened from that reply rather than here.
                    CommandMgr.sharedMgr().AddAckCallBack(79, "open_guild");
                    return;
                }
                case "guest_login":
                {
                       
                    return;
                }
                case "guest_confirm_charge":
                {
                    if (PageConfirmCharge.obj)
                    {
                        PageConfirmCharge.obj.ChargeStart();
                    }

                    return;
                }

                case "guest_charge_growth_pack":
                {
                    if (PageEventGrowthPack.obj)
                    {
                        PageEventGrowthPack.obj.ChargePackStart();
                    }

                    return;
                }

                case "guest_connect_other_account":
                {
                    PageSystemOption page = (PageSystemOption)PageMgr.Add("PopupSystemOption");

                    if (page)
                    {
                        page.ChangeTab(2);
                    }

                    return;
                }

            case "pass_lev_up":
                {
                    JNetClient.Obj.DunGoddessUpHard_Req();
                    return;
                }
            case "finish_revive_guild_dun":
                {
                    JNetClient.Obj.GuildMapHeroRevive_REQ(int.Parse(temp[1]));
                    return;
                }
            case "guild_atend":
                {
                    // The field is parsed as a byte before it is widened to int, so only 0 to 255
                    // is accepted and anything larger throws.
                    int msg = byte.Parse(temp[1]);
                    JNetClient.Obj.GuildSignOn_REQ(msg);
                    return;
                }
            case "dwarvenmine":
                {
                    // Loads PageMgr.GateScene and passes "open_dwarven_mine" along with it.
                    PageMgr.LoadScene(PageMgr.GateScene, "open_dwarven_mine");
                    return;
                }
            case "clearCDInTokenMarket":
                JNetClient.Obj.RequestClearRefeshCD();
                return;
            case "combatBetMatch":
                return;
            case "backToGodnessOrEvil":
                {
                    if(null != PagePlayDungeon.obj)
                    {
                        PagePlayDungeon.obj.ExcuteCommand("back_scene");
                    }
                        
                    return;
                }
            case "backToLabyrinth":
                {
                    if (null != PagePlayDungeon.obj)
                    {
                        // The auto-play count is set to -1 before returning from the dungeon.
                        // "open_Labyrinth" is queued to run once GateScene finishes loading. All
                        // of this happens only when a dungeon play page exists.
                        Info.jAccountInfo.m_autoPlayedCount = -1;
                        PagePlayDungeon.obj.ExcuteCommand("back_scene");
                        CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "open_Labyrinth");
                    }

                    return;
                }
            case "Start_PageDunInfo":
                {
                    if(PageDunInfo.obj != null)
                    {
                        PageDunInfo.obj.StartBattleOk();
                    }
                }
                return;

            case "Join_Room":
                {
                    if (AdA_RoomElt.obj != null)
                        AdA_RoomElt.obj.MsgOkJoin();
                }
                return;

            case "auto_Join_Room":
                {
                    if (PageAdA_RoomList.obj != null)
                        PageAdA_RoomList.obj.MsgOkJoin();
                }
                return;

            case "ada_create_Room":
                {
                    if (PageAdA_CreateRoom.obj != null)
                        PageAdA_CreateRoom.obj.MsgOkCreate();
                }
                return;

            case "formateam_invite_agree":
                {
                    // Expects five fields: temp[1] a string passed through, temp[2] a long id,
                    // temp[3] a long used for FriendAgree_C2S, and temp[4] used both as a byte
                    // troop config key and as an int. The invite response is sent before the
                    // friend-agree request.
                    JDRChatClient.single.InviteResponse_REQ(temp[1], Convert.ToInt64(temp[2]), Info.jAccountInfo.m_strNick, ConfigMgrHelper.GetTroopConfig(Convert.ToByte(temp[4])).FunId, true);
                    JNetClient.Obj.FriendAgree_C2S(Convert.ToInt64(temp[3]), Convert.ToInt32(temp[4]));
                    return;
                }
            case "formateam_invite_refuse":
                {
                    JDRChatClient.single.InviteResponse_REQ(temp[1], Convert.ToInt64(temp[2]), Info.jAccountInfo.m_strNick, ConfigMgrHelper.GetTroopConfig(Convert.ToByte(temp[4])).FunId, false);
                    return;
                }
            case "adventure_room_invite_member_agree":
                {
                    // The fight type must be AdA before TerminateBattle runs, because
                    // _TerminateBattle ends by passing Info.troopFightType to
                    // TerminateBattleWithOutByType. When a play page is already open, that part
                    // runs synchronously inside StartCoroutine.
                    Info.troopFightType = PartyType.AdA;
                    TerminateBattle("PopupFormATeamFightWaiting");

                    JDRChatClient.single.InviteResponse_REQ(temp[1], Convert.ToInt64(temp[2]), Info.jAccountInfo.m_strNick, (short)PartyType.AdA, true);
                    JDRChatClient.single.AdventureRoomInvite_Response_REQ(Convert.ToInt64(temp[2]), temp[3], true, (short)PartyType.AdA);
                    return;
                }
            case "adventure_room_invite_member_refuse":
                {
                    JDRChatClient.single.InviteResponse_REQ(temp[1], Convert.ToInt64(temp[2]), Info.jAccountInfo.m_strNick, (short)PartyType.AdA, false);
                    return;
                }
            case "TroopEnter":
                {
                    JNetClient.Obj.GetTroopInfo_C2S(false);
                    return;
                }
            case "formateam_leave":
                {
                    JNetClient.Obj.GetTroopInfo_C2S(false);

                    return;
                }

            case "RecycleUnitEquipItem":
                {
                    if (null != PageGemInfo.obj)
                    {
                        PageMgr.RemoveTop(PageGemInfo.obj);
                    }

                    // The recycle request takes a list, so the single id from the second field is
                    // wrapped in a one-element list. The gem info page is removed first when it is
                    // open.
                    System.Collections.Generic.List<long> items = new System.Collections.Generic.List<long>();
                    items.Add(long.Parse(temp[1]));
                    JNetClient.Obj.RequestGemRecycle(items);

                    return;
                }
            case "FoundryItem":
                {
                    int itemId = int.Parse(temp[1]);

                    JNetClient.Obj.ItemMake_C2S(itemId, 1);

                    return;
                }
            case "DecomposePersonalWeapon":
                {
                    // With no id field nothing is sent. Otherwise the one id is wrapped in a list
                    // and passed to SellExclusiveEquip_REQ.
                    if (temp.Length > 1)
                    {
                        System.Collections.Generic.List<long> items = new System.Collections.Generic.List<long>();
                        items.Add(long.Parse(temp[1]));
                        if (items.Count > 0)
                            JNetClient.Obj.SellExclusiveEquip_REQ(items);
                        else
                            PageMgr.AddSystemMessage(STR.Get("UI23066"));
                    }
                    return;
                }
            case "QuitBattleNew":
                {
                    if (null != JDRPagePlay.obj)
                        JDRPagePlay.obj.DoQuit();

                    return;
                }
            case "personalweapon_rebuild_consumegold_less_yes":
                {
                    if (PopupExclusiveWeaponMain.Obj != null)
                        PopupExclusiveWeaponMain.Obj.ExcutePersonalFromCmd("personalweapon_rebuild_consumegold_less_yes");
                    return;
                }
            case "personalweapon_heritage_yes":
                {
                    if (PopupExclusiveWeaponMain.Obj != null)
                        PopupExclusiveWeaponMain.Obj.ExcutePersonalFromCmd("personalweapon_heritage_yes");
                    return;
                }

            case "personalweapon_smelt_yes":
                {
                    if (PopupExclusiveWeaponMain.Obj != null)
                        PopupExclusiveWeaponMain.Obj.ExcutePersonalFromCmd("personalweapon_smelt_yes");
                    return;
                }
            case "load_battle_timeout":
                {
                    if (null != JDRPagePlay.obj)
                        JDRPagePlay.obj.BackScene(true);

                    return;
                }
            case "GetReward":
                {
                    if (PageDunInfo.obj != null)
                        PageDunInfo.obj.GetReward();

                    return;
                }
            case "changeFightTeam_changeEquip":
                {
                    short prevMemberNo = short.Parse(temp[1]);
                    short newMemberNo = short.Parse(temp[2]);
                    // The next case differs only in the third argument, true here and false there.
                    // Both parse the two member numbers as short.
                    JNetClient.Obj.RequestHeroFightTeam(prevMemberNo, newMemberNo, true);
                }
                return;
            case "changeFightTeam_OrginEquip":
                {
                    short prevMemberNo = short.Parse(temp[1]);
                    short newMemberNo = short.Parse(temp[2]);
                    JNetClient.Obj.RequestHeroFightTeam(prevMemberNo, newMemberNo, false);
                }
                return;
            case "adventure_create_room_no_enough_gogi":
                {
                    byte partytype = byte.Parse(temp[1]);
                    int bossid = int.Parse(temp[2]);
                    string roomname = temp[3];
                    // Expects six fields. bool.Parse accepts only "True" or "False" in any letter
                    // case, and the room name in temp[3] cannot contain a comma because commas
                    // separate the fields.
                    bool autoMatch = bool.Parse(temp[4]);
                    int matchLimitCount = int.Parse(temp[5]);
                    AdventureBossClient.single.Request_AdventureRoomCreate_C2S(partytype, bossid, roomname, autoMatch, matchLimitCount);
                    return;
                }
            case "adventure_join_room_no_enough_gogi":
                {
                    AdventureBossClient.single.Request_AdventureRoomEnter_C2S(temp[1], temp[2]);
                    return;
                }
                case "bloodbother_dispost":
                {
                    if (PageFriend.obj)
                    {
                        PageFriend.obj.BloodBrotherDissolve();
                    }

                    return;
                }

            case "buyFightTowerChallengeNum":
                {
                    JNetClient.Obj.RequestBuyChallengeNum((int)PlayerAttr.Gogi);
                    return;
                }
            case "SelfInAdaForTroop":            
                {
                    // Expects seven fields: troop id, account id, a message, success flag, boss
                    // type as int, and matching flag, in that order.
                    SelfInAdaForTroopAction(Convert.ToInt64(temp[1]), Convert.ToInt64(temp[2]), temp[3].ToString(), Convert.ToBoolean(temp[4]), Convert.ToInt32(temp[5]), Convert.ToBoolean(temp[6]));
                    return;
                }
            case "SelftInTroopForAda":
                    return;
            case "UpgradePersonalWeaponControlLvYes":
                {
                    if (PageUnitInfo.obj != null)
                        PageUnitInfo.obj.RequestOnClickBtnPersonalStrenth();
                }
                return;
            case "DownloadPack":
                {
                    UnityEngine.SceneManagement.SceneManager.LoadScene("BundlePackLoader");
                }
                return;
            // These three keywords share one handler, which passes the keyword itself to
            // ResUpdateManager.
            case "ConfirmUpdateRes":
			case "ReCollectUpdateInfo":
			case "ReDownloadRes":
            {
                    ResUpdateManager.single.HandleExCallBack(temp[0]);
                }
                return;

            case "ItemMake_C2S":
                {
                    JNetClient.Obj.ItemMake_C2S(int.Parse(temp[1]), int.Parse(temp[2]));
                }
                return;
        }

        // 레이드 보스 연출 후 팀원 목록으로 전부 보내기
        if (cmd == "back_scene" && World.single != null && World.single.eWorldType == World.Type.TeamRaid)
        {
            CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "shut_down_boss_client");
        }

        // Reached by every unmatched keyword and by the cases that break, including the ones above
        // that rewrote cmd.
        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// Runs the coroutine on CoroutineMgr.single rather than on this page. Unity stops a coroutine
    /// when its host object is disabled or destroyed, and this box is removed right after its click
    /// handler, so hosting it elsewhere keeps it running.
    /// </summary>
    void TerminateBattle(string pageName = "")
    {
        CoroutineMgr.single.StartCoroutine(_TerminateBattle(pageName));
    }

    /// <summary>
    /// Has three paths. If a battle page is open, it returns to the previous scene unless the
    /// battle is already completed. If a scene change is underway, shown by PageChangeScene or
    /// Bridge, it waits for the battle page to appear first. Otherwise it removes every page except
    /// pageName.
    /// </summary>
    IEnumerator _TerminateBattle(string pageName = "")
    {
        GameDebug.Log("TerminateBattle ");

        if (null != JDRPagePlay.obj)
        {
            // Leaving here also skips the TerminateBattleWithOutByType call at the end, so a
            // completed battle is left untouched.
            if (XSingleton<WorldView>.Singleton.BattleCompleted)
                yield break;

            JDRPagePlay.obj.BackScene(true);
        }
        else if (null != PageChangeScene.obj || null != Bridge.Obj)
        {
            // Polls once per frame with no time limit until the battle page appears.
            while (null == JDRPagePlay.obj)
                yield return null;

            JDRPagePlay.obj.BackScene(true);
        }
        else
            PageMgr.RemoveAllPageWithOutPage(pageName);

        // Runs after whichever of the three paths was taken, as long as none of them ended the
        // coroutine early. It uses the fight type current at that moment.
        XSingleton<JDRAppliaction>.S.TerminateBattleWithOutByType(Info.troopFightType);
    }

    /// <summary>
    /// Handles a troop-join result. On success for the player's own troop it records the boss type,
    /// ends any current battle, refreshes the team UI when no battle world is active, and connects
    /// the matching client that fits the boss type.
    /// </summary>
    void SelfInAdaForTroopAction(long troopId, long AccountId, string msg, bool IsSuccess, int bossType, bool Matching)
    {
        if (IsSuccess)
        {
            // The type is set before TerminateBattle so that the termination at the end of
            // _TerminateBattle already sees the new fight type.
            if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.TroopId == troopId)
            {
                Info.troopFightType = (PartyType)bossType;
            }
        }
        TerminateBattle("PopupFormATeamFightWaiting");

        if (IsSuccess)
        {
            if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.TroopId == troopId)
            {
                Info.mySelfTroopInfo.Matching = Matching;
                Info.troopFightType = (PartyType)bossType;

                // Team pages are refreshed only when no World and no battle play page exist, that
                // is, outside battle.
                if (World.single == null && JDRPagePlay.obj == null)
                {
                    if (PageMainUi.obj != null)
                    {
                        PageMainUi.obj.SetFormATeamInfo();
                    }
                    if (PageOwnTeamDetal.obj != null)
                    {
                        PageOwnTeamDetal.obj.SetTeamDetailInfo(Info.mySelfTroopInfo);
                        PageOwnTeamDetal.obj.SetTeamTargetInfo(Info.mySelfTroopInfo);
                        PageOwnTeamDetal.obj.SetAutoMatchInfo(Info.mySelfTroopInfo.Matching);
                    }
                }
            }
            // Matchmaking is started only for the player's own troop and only when it has at least
            // one member.
            if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.TroopId == troopId && Info.mySelfTroopInfo.list.Count > 0)
            {
                if (bossType == (int)PartyType.LenusBoss)
                {
                    if(TeamLenusMatchClient.single.IsConnect() == false)
                    {
                        TeamLenusMatchClient.single.Connect();
                    }

                    // Stays false when the player's account is not found in the member list, so
                    // that case is treated like a non-captain.
                    bool isCaption = false;
                    foreach (TroopMemberInfo temp in Info.mySelfTroopInfo.list)
                    {
                        if (temp.AccountId == Info.jAccountInfo.m_nAccountUID)
                        {
                            isCaption = temp.IsCaption;
                            break;
                        }
                    }
                    if (isCaption == false)
                    {
                        PageTeamLenusManager.single.RequestOpenTeamLenusToTeamForWaitingForTeamMembers();
                    }
                }
                else if (bossType == (int)PartyType.CommonBoss || bossType == (int)PartyType.AdvancedBoss)
                {
                    if (BossMatchClient.single.IsConnect() == false)
                    {
                        // The dungeon type is chosen only when a new connection is made:
                        // CommonBoss maps to EDUN_TEAM and AdvancedBoss to EDUN_TEAM_ADVANCE. An
                        // existing connection keeps its earlier type.
                        BossMatchClient.single.Type =
                            bossType == (int)PartyType.CommonBoss ? EDunType.EDUN_TEAM : EDunType.EDUN_TEAM_ADVANCE;
                        BossMatchClient.single.Connect();
                        Info.bLoginFromChat = true;
                    }

                    // The waiting popup is opened only when it is not already open, so repeated
                    // join results do not stack popups.
                    if (PageFormATeamFightWaiting.obj == null)
                    {
                        PageFormATeamFightWaiting pageForm = (PageFormATeamFightWaiting)PageMgr.Add("PopupFormATeamFightWaiting");
                        PageFormATeamFightWaiting.PageEnterType type = PageFormATeamFightWaiting.PageEnterType.TeamFight;
                        pageForm.OpenUiOfNew(Info.mySelfTroopInfo, Info.troopFightStateList, type);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Options are matched by prefix, and any option without a known prefix is ignored. Example:
    /// "BtnYes:UI0003/finish_buy_gogi" sets the Yes label key to UI0003 and its command to
    /// finish_buy_gogi. Because the setters replace the close-button binding, the last Yes or No
    /// option applied decides what the X does.
    /// </summary>
    public override void InterpretOption(string opt)
    {
        if (opt.StartsWith("Title:"))
        {
            // Six is the length of "Title:". Likewise 5 and 7 below are the lengths of "Text:" and
            // "BtnYes:", and 6 is the length of "BtnNo:".
            SetTitle(opt.Substring(6));
        }
        else if (opt.StartsWith("Text:"))
        {
            SetText(opt.Substring(5));

        }
        else if (opt.StartsWith("BtnYes:"))
        {
            // Split always returns at least one element, so an option without '/' takes the Length
            // > 0 branch with a null command. Parts after a second '/' are dropped, which means a
            // command cannot itself contain '/'.
            var temp = opt.Substring(7).Split('/');

            if (temp.Length > 1)
            {
                SetBtnYes(temp[0], temp[1]);
            }
            else if (temp.Length > 0)
            {
                SetBtnYes(temp[0], null);
            }
        }
        else if (opt.StartsWith("BtnNo:"))
        {
            var temp = opt.Substring(6).Split('/');

            if (temp.Length > 1)
            {
                SetBtnNo(temp[0], temp[1]);
            }
            else if (temp.Length > 0)
            {
                SetBtnNo(temp[0], null);
            }

        }
    }


    /// <summary>
    /// Shows the No button and binds both No and the close X to cmd, with a null or empty cmd
    /// becoming "nothing". Each click runs the command and then removes this page.
    /// </summary>
    public void SetBtnNo(string str, string cmd = null)
    {
        m_rtrBtnNoRoot.gameObject.SetActive(true);
        // Mirrors Yes to the negated x of No on the same y, so the two buttons sit symmetrically.
        // For example, No at (150, -200) puts Yes at (-150, -200).
        var temp = m_rtrBtnNoRoot.transform.GetComponent<RectTransform>().anchoredPosition;
        m_rtrBtnYesRoot.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-temp.x, temp.y);

        m_txtBtnNo.text = STR.Get(str);

        if (string.IsNullOrEmpty(cmd))
        {
            cmd = "nothing";
        }

        // Clearing first drops the Awake "close_page" listener and any earlier binding, so the X
        // runs only this command.
        m_btnClose.onClick.RemoveAllListeners();
        m_btnClose.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            PageMgr.RemoveTop(this);
        });

        // m_btnNo is not cleared first, so listeners added earlier, such as the Awake "close_page"
        // one, also run on each click.
        m_btnNo.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            PageMgr.RemoveTop(this);
        });

        // The same command is stored in cmdEscape, inherited from Page.
        cmdEscape = cmd;
    }

    /// <summary>
    /// Rebinds only the close X. Unlike the other setters, this one runs the command without
    /// removing the page, and leaves Yes and No untouched.
    /// </summary>
    public void SetBtnX(string cmd)
    {
        if (string.IsNullOrEmpty(cmd))
        {
            cmd = "nothing";
        }

        m_btnClose.onClick.RemoveAllListeners();
        m_btnClose.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
        });

        cmdEscape = cmd;
    }

    /// <summary>
    /// Sets the Yes label from a string key and binds Yes to cmd, with null or empty becoming
    /// "nothing". Earlier Yes listeners are kept.
    /// </summary>
    public void SetBtnYes(string str, string cmd)
    {
        m_txtBtnYes.text = STR.Get(str);

        if (string.IsNullOrEmpty(cmd))
        {
            cmd = "nothing";
        }

        // The close X is rebound to the Yes command here. If SetBtnNo runs afterwards, the X
        // switches to the No command, so call order decides what closing does.
        m_btnClose.onClick.RemoveAllListeners();
        m_btnClose.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            PageMgr.RemoveTop(this);
        });

        m_btnYes.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            PageMgr.RemoveTop(this);
        });

        cmdEscape = cmd;
    }

    /// <summary>
    /// 버튼에 Delgate를 넣어주고 재활용할 수 있게끔
    /// </summary>
    public void SetBtnEvent(string strYes, VoidDelegate _OkDelgate, string strNo, VoidDelegate _CancelDelgate)
    {
        // Neither this method nor the No binding below touches the close X, which keeps whatever
        // listener it had. Listeners are appended, so calling this twice makes each click fire
        // twice.
        _OkCallBack = _OkDelgate;
        m_txtBtnYes.text = STR.Get(strYes);
        m_btnYes.onClick.AddListener(() =>
        {
            OnClickOkBtn(this.gameObject);
            PageMgr.RemoveTop(this);
        });

        _CancelCallBack = _CancelDelgate;
        m_txtBtnNo.text = STR.Get(strNo);
        m_btnNo.onClick.AddListener(() =>
        {
            OnClickCancelBtn(this.gameObject);
            PageMgr.RemoveTop(this);
        });
    }

    /// <summary>
    /// Passes this page's GameObject, whatever obj is given. The cancel path below forwards obj
    /// instead.
    /// </summary>
    void OnClickOkBtn(GameObject obj)
    {
        if (_OkCallBack != null)
            _OkCallBack(this.gameObject);
    }

    void OnClickCancelBtn(GameObject obj)
    {
        if (_CancelCallBack != null)
        {
            _CancelCallBack(obj);
        }
    }

    /// <summary>
    /// Replaces every Yes and close listener. Both then run the optional handler and remove the
    /// page, so with a null handler they only close.
    /// </summary>
    public void SetBtnYesH(string yes, UnityAction yes_handler = null)
    {
        m_txtBtnYes.text = STR.Get(yes);

        m_btnYes.onClick.RemoveAllListeners();
        m_btnYes.onClick.AddListener(() =>
        {
            if (yes_handler != null)
            {
                yes_handler();
            }

            PageMgr.RemoveTop(this);
        });

        m_btnClose.onClick.RemoveAllListeners();
        m_btnClose.onClick.AddListener(() =>
        {
            if (yes_handler != null)
            {
                yes_handler();
            }

            PageMgr.RemoveTop(this);
        });
    }

    /// <summary>
    /// Replaces all listeners on No, Yes and the close X, with the close X acting as No. Either
    /// handler may be null, in which case its button only closes.
    /// </summary>
    public void SetBtnYesNo(string yes, string no, UnityAction yes_handler = null, UnityAction no_handler = null)
    {
        m_rtrBtnNoRoot.gameObject.SetActive(true);
        var temp = m_rtrBtnNoRoot.transform.GetComponent<RectTransform>().anchoredPosition;
        m_rtrBtnYesRoot.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-temp.x, temp.y);

        m_rtrBtnNoRoot.gameObject.SetActive(true);
        m_txtBtnYes.text = STR.Get(yes);
        m_txtBtnNo.text = STR.Get(no);

        m_btnClose.onClick.RemoveAllListeners();
        m_btnClose.onClick.AddListener(() =>
        {
            if (no_handler != null)
            {
                no_handler();
            }

            PageMgr.RemoveTop(this);
        });

        m_btnNo.onClick.RemoveAllListeners();
        m_btnNo.onClick.AddListener(() =>
        {
            if (no_handler != null)
            {
                no_handler();
            }

            PageMgr.RemoveTop(this);
        });

        m_btnYes.onClick.RemoveAllListeners();
        m_btnYes.onClick.AddListener(() =>
        {
            if (yes_handler != null)
            {
                yes_handler();
            }

            PageMgr.RemoveTop(this);
        });
    }

    /// <summary>
    /// Fixed keys are used for the title and both confirm labels, and desc is shown as the body.
    /// Close, Yes and Yes-only all run cmd and then remove the page, with null or empty becoming
    /// "nothing".
    /// </summary>
    public void SetConfirm(string desc, string cmd = null, bool onlyConfirm = false)
    {
        m_txtTitleName.text = STR.Get("UI0116");
        m_txtInfo.text = STR.Get(desc);
        m_txtBtnYes.text = STR.Get("UI0003");
        m_txtBtnYesOnly.text = STR.Get("UI0003");

        if (string.IsNullOrEmpty(cmd))
        {
            cmd = "nothing";
        }

        m_btnClose.onClick.RemoveAllListeners();
        m_btnClose.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            PageMgr.RemoveTop(this);
        });

        // Yes and Yes-only are appended to, not cleared, so earlier listeners on them still run.
        m_btnYes.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            PageMgr.RemoveTop(this);
        });

        m_btnYesOnly.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            PageMgr.RemoveTop(this);
        });

        cmdEscape = cmd;

        // Hides No and Yes and shows the single confirm button. When onlyConfirm is false, none of
        // the three changes visibility.
        if (onlyConfirm)
        {
            m_btnNo.gameObject.SetActive(false);
            m_btnYes.gameObject.SetActive(false);
            m_btnYesOnly.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Works like SetConfirm, but takes text through BundleHelperStr instead of STR. It first
    /// clears the close, Yes and Yes-only listeners, and afterwards deactivates the box instead of
    /// removing it through PageMgr.
    /// </summary>
    public void SetConfirm_Download(string desc, string cmd, bool onlyConfirm = false)
    {
        m_txtTitleName.text = BundleHelperStr.GetSTR("UI0116");
        m_txtInfo.text = BundleHelperStr.GetSTR(desc);
        m_txtBtnYes.text = BundleHelperStr.GetSTR("UI0003");
        m_txtBtnYesOnly.text = BundleHelperStr.GetSTR("UI0003");

        if (string.IsNullOrEmpty(cmd))
        {
            cmd = "nothing";
        }


        m_btnClose.onClick.RemoveAllListeners();
        m_btnYes.onClick.RemoveAllListeners();
        m_btnYesOnly.onClick.RemoveAllListeners();
        m_btnClose.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            // Only this GameObject is hidden. PageMgr is not called, so the box remains in place
            // and can be shown again.
            this.gameObject.SetActive(false);
        });

        m_btnYes.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            this.gameObject.SetActive(false);
        });

        m_btnYesOnly.onClick.AddListener(() =>
        {
            ExcuteCommand(cmd);
            this.gameObject.SetActive(false);
        });

        cmdEscape = cmd;

        if (onlyConfirm)
        {
            m_btnNo.gameObject.SetActive(false);
            m_btnYes.gameObject.SetActive(false);
            m_btnYesOnly.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Heights below 450 are ignored, so this call can only set the board to 450 or taller.
    /// </summary>
    public void SetHeight(float height)
    {
        if (height < 450)
        {
            return;
        }

        mObjBoard.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }


    /// <summary>
    /// Looks up the body text by key and grows the board to fit it. The board is only ever
    /// enlarged, and each call adds to its current height, so repeated calls accumulate.
    /// </summary>
    public void SetText(string str)
    {
        m_txtInfo.text = STR.Get(str);

        if (mObjBoard == null)
        {
            mObjBoard = Any.CHILD<RectTransform>(transform, "obj_board");
        }

        // The text's preferred height plus 58 is compared with the inner area. For example, a
        // preferred height of 300 against an inner height of 250 gives 358 > 250, so the board
        // grows by 108. A preferred height of 150 gives 208, which fits, so it adds 0.
        mObjBoard.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mObjBoard.rect.height +
            ((m_txtInfo.preferredHeight + 58) > m_objInner.rect.height ? m_txtInfo.preferredHeight + 58 - m_objInner.rect.height : 0));
    }

    public void SetTitle(string str)
    {
        m_txtTitleName.text = STR.Get(str);
    }

    public void SetToggleActive(bool isActive)
    {
        m_btnToggle.gameObject.SetActive(isActive);
    }

    public void SetContentTextAlignment(TextAnchor alighment)
    {
        m_txtInfo.alignment = alighment;
    }

    /// <summary>
    /// Copies the toggle's current state into Info.StrengthToggle, the same value the
    /// onValueChanged listener in Awake keeps updated.
    /// </summary>
    public void GetToggleVlue()
    {
        Info.StrengthToggle = m_btnToggle.isOn;
    }

    /// <summary>
    /// Widths below 700 are ignored, the horizontal counterpart of SetHeight.
    /// </summary>
    public void SetWidth(float width)
    {
        if (width < 700)
        {
            return;
        }

        mObjBoard.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
    }

    /// <summary>
    /// Caches the child controls by hierarchy path, so a renamed or moved child leaves the matching
    /// field null. It then installs the defaults that the setters may later replace or add to.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Turned off before ShowConmonFrame, so the base Page's shared frame is called with false.
        generalFormat = false;

        ShowConmonFrame(generalFormat);

        mObjBoard = Any.CHILD<RectTransform>(transform, "obj_board");
        m_rtrBtnNoRoot = Any.CHILD<RectTransform>(transform, "obj_board/btn_no");
        m_rtrBtnYesRoot = Any.CHILD<RectTransform>(transform, "obj_board/btn_yes");

        m_btnNo = Any.CHILD<Button>(transform, "obj_board/btn_no/obj_common_big_btn");
        m_btnYes = Any.CHILD<Button>(transform, "obj_board/btn_yes/obj_common_big_btn");
        m_btnYesOnly = Any.CHILD<Button>(transform, "obj_board/btn_yes_only/obj_common_big_btn");
        m_btnClose = Any.CHILD<Button>(transform, "obj_board/obj_common_frame_mini/btn_close");
        m_objInner = Any.CHILD<RectTransform>(transform, "obj_board/obj_inner");

        m_txtBtnNo = Any.CHILD<Text>(transform, "obj_board/btn_no/obj_common_big_btn/txt_btn");
        m_txtBtnYes = Any.CHILD<Text>(transform, "obj_board/btn_yes/obj_common_big_btn/txt_btn");
        m_txtBtnYesOnly = Any.CHILD<Text>(transform, "obj_board/btn_yes_only/obj_common_big_btn/txt_btn");
        m_txtTitleName = Any.CHILD<Text>(transform, "obj_board/obj_common_frame_mini/txt_title");
        m_txtInfo = Any.CHILD<Text>(transform, "obj_board/obj_inner/txt_info");

        m_btnToggle = Any.CHILD<Toggle>(transform, "obj_board/BtnOn");
        // The listener ignores the bool it is passed and reads m_btnToggle.isOn directly.
        m_btnToggle.onValueChanged.AddListener(b =>
        {
            // 무기 강화 인포 버튼 토글
            Info.StrengthToggle = m_btnToggle.isOn;
        });
        // Both default bindings send "close_page". The setters clear the close X binding, but they
        // only append to m_btnNo.
        m_btnClose.onClick.AddListener(() =>
        {
            ExcuteCommand("close_page");
        });

        m_btnNo.onClick.AddListener(() =>
        {
            ExcuteCommand("close_page");
        });

        // Default label keys, used until a setter or an option supplies different ones.
        m_txtBtnYes.text = STR.Get("UI21327");
        m_txtBtnNo.text = STR.Get("UI0118");

        var tag = m_btnYes.gameObject.AddComponent<TutorialTag>();  // 튜토리얼 컨펌창에서 OK키 찾기
        tag.tag = "BtnMsgBoxOK";
    }

    private static Dictionary<string, int> asw;

    /// <summary>
    /// Exposes isTroopRequestFight, which is true only after SetIsAutoClose(true, ...) has run.
    /// </summary>
    public bool GetMsgBoxType
    {
        get { return isTroopRequestFight; }
    }

    /// <summary>
    /// With false nothing happens. With true the flag is set and a timer starts, defaulting to 1
    /// second, after which "close_page" is sent.
    /// </summary>
    public void SetIsAutoClose(bool isAutoClose = false, float timeLeft = 1f)
    {
        if (isAutoClose)
        {
            isTroopRequestFight = true;
            StartCoroutine(StartForClose(timeLeft));
        }   
    }

    /// <summary>
    /// WaitForSeconds counts scaled time. The coroutine runs on this component, so it stops if the
    /// box is disabled or destroyed before the timer ends.
    /// </summary>
    IEnumerator StartForClose(float timeLeft)
    {
        yield return new WaitForSeconds(timeLeft);
        ExcuteCommand("close_page");
    }
    /// <summary>
    /// The check stops a newer box, enabled later and now held in obj, from being cleared by an
    /// older box's destruction.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    /// <summary>
    /// The cubic check comes first and uses CubicPrice times count from the item's config. For
    /// example, a price of 20 and a count of 5 needs at least 100. When the balance is short, the
    /// shortage popup is shown and nothing is sent.
    /// </summary>
    void FinishBuyConsumeItem(short consumeItemID, int count)
    {
        ConsumeItem_config config = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(consumeItemID);

        if (Info.jAccountInfo.m_nCubic < (config.CubicPrice*count))
        {
            PageMgr.AddNotEnoughCubic();
        }
        else
        {
            // When CheckMoneyMaxAmount reports true for this item and count, the purchase stops
            // here without sending a request.
            if (Info.CheckMoneyMaxAmount(EMoneyType.eConsumeItem, consumeItemID, count))
            {
                return;
            }

            JNetClient.Obj.ConsumeItemBuy_REQ(consumeItemID, count);
        }
    }

    /// <summary>
    /// Registered here, not in Awake, so obj follows whichever box was enabled last.
    /// </summary>
    void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// This handler and FinishDelegateMaster send infoPerson's account UID, so infoPerson must be
    /// set first.
    /// </summary>
    void FinishGuildKick()
    {
        JNetClient.Obj.GuildKick_REQ(infoPerson.m_nAccountUID);
    }

    void FinishDelegateMaster()
    {
        JNetClient.Obj.GuildMasterDelegate_REQ(infoPerson.m_nAccountUID);
    }

    /// <summary>
    /// The up and down handlers call the same request and differ only in the second argument, 1 for
    /// up and 2 for down.
    /// </summary>
    void FinishUpVoiceChairman()
    {
        JNetClient.Obj.GuildUpViceChairman_REQ(infoPerson.m_nAccountUID, 1);
    }

    void FinishDownVoiceChairman()
    {
        JNetClient.Obj.GuildUpViceChairman_REQ(infoPerson.m_nAccountUID, 2);
    }

    void GuildAccuse(long targetAccountId)
    {
       JNetClient.Obj.GuildImpeach_C2S(targetAccountId);
    }
}
