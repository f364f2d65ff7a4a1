/*
 * Holds the state of a three-versus-three match session, and opens the pages that show it. When
 * the fight-start notice arrives, SetFightStartData stores both teams and the connection details,
 * decides which colour the local player is on, and asks the application to prepare the network
 * battle. The pre-battle page reads the team lists and colour later, through the lazily created
 * shared instance. The rest of the class sends info requests in one of four modes, maps a rank to
 * a configured grade, finds team captains, and opens or reuses the match pages.
 */
using UnityEngine;
using System.Collections.Generic;
using FastBuf;
using FenviDex;

    public class PageTeamLenusManager
    {
        /// <summary>
        /// Backing field for single. It is public, so code can replace or read it directly.
        /// </summary>
        public static PageTeamLenusManager _single = null;
        public string LoginKey;
        public int FightRoomId = -1;
        public string SessionKey = string.Empty;

        /// <summary>
        /// Battle server address, in the form host:port, as parsed by PrepareTeamLenusBattle.
        /// </summary>
        public string RemoteInfo = string.Empty;

        public int TeamLenusScore = -1;
        public int TeamLenusRank = -1;

        /// <summary>
        /// Defaults to Blue (the enum's first value) until InitTeamBlueOrRed finds the local
        /// account in a list.
        /// </summary>
        public TeamColorType mTeamColorType;
        public enum TeamColorType
        {
            Blue,
            Red
        };

        public List<LJ3V3UserInfo> teamLenusStartBlueInfo = new List<LJ3V3UserInfo>();

        public List<LJ3V3UserInfo> teamLenusStartRedInfo = new List<LJ3V3UserInfo>();

        /// <summary>
        /// Creates the instance on first access and returns the same one afterwards.
        /// </summary>
        public static PageTeamLenusManager single
        {
            get
            {
                if (_single == null)
                {
                    _single = new PageTeamLenusManager();
                }
                return _single;
            }
        }

        /// <summary>
        /// Replaces the stored lists with those from the notice, then must decide the colour and
        /// start the connection in that order, since both steps read the values just stored.
        /// </summary>
        public void SetFightStartData(LJ3V3_FightStart_NOT res)
        {
            teamLenusStartBlueInfo = res.BlueInfo;
            teamLenusStartRedInfo = res.RedInfo;
            FightRoomId = res.FightRoomId;
            LoginKey = res.LoginKey;
            SessionKey = res.SessionKey;
            RemoteInfo = res.RemoteInfo;

            InitTeamBlueOrRed();

            PrepareTeamLenusBattle();
        }

        /// <summary>
        /// Scans both lists for the local account. If it appears in both, Red wins because that
        /// list is checked last. If it appears in neither, the earlier colour stays.
        /// </summary>
        public void InitTeamBlueOrRed()
        {
            foreach (var listTemp in teamLenusStartBlueInfo)
            {
                if (listTemp.m_nAccountUID == Info.jAccountInfo.m_nAccountUID)
                {
                    mTeamColorType = TeamColorType.Blue;
                }
            }
            foreach (var listTemp in teamLenusStartRedInfo)
            {
                if (listTemp.m_nAccountUID == Info.jAccountInfo.m_nAccountUID)
                {
                    mTeamColorType = TeamColorType.Red;
                }
            }
        }

        /// <summary>
        /// Validates RemoteInfo before connecting. If the split does not yield at least two parts,
        /// or the port text is not an integer, it logs an error and returns without preparing.
        /// </summary>
        public void PrepareTeamLenusBattle()
        {
            // The text before the first colon is the host and the text after it is the port. A
            // value with no colon gives one part and is rejected.
            string[] addrInfo = RemoteInfo.Split(':');
            if (addrInfo == null || addrInfo.Length < 2)
            {
                Debug.LogError("Invalid IP_Port : " + RemoteInfo);
                return;
            }
            int port = 0;
            if (!int.TryParse(addrInfo[1], out port))
            {
                Debug.LogError("Invalid IP_Port : " + RemoteInfo);
                return;
            }
            // Prepares only when no play page is open and the application's current state is not a
            // RoomNotifyGate. NewNetBattle is set true only here, and the matching page checks it
            // when its timeout expires.
            if (null == JDRPagePlay.obj && !(XSingleton<JDRAppliaction>.S.Current is RoomNotifyGate))
            {
                Info.NewNetBattle = true;
                Debug.Log("Receive IP_Port : " + RemoteInfo + " RoomUID : " + FightRoomId);
                XSingleton<JDRAppliaction>.S.PrepareBattle(addrInfo[0], port, 7004, FightRoomId, SessionKey, LoginKey);
            }
        }

        /// <summary>
        /// Uses the stored TeamLenusScore, not the rank, to decide whether any grade applies: a
        /// score of zero or less gives 0. A rank of zero or less, or a rank that matches no band,
        /// gives 1.
        /// </summary>
        public int GetTeamLenusRankGradeId(int rank)
        {
            if (TeamLenusScore <= 0)
            {
                return 0;
            }
            int rankGradeTempId = 1;
            if (rank <= 0)
            {
                return rankGradeTempId;
            }
            var config = ConfigMgr.getInstance().getList<Lenus33Rank_config>();
            // Bands are checked in config list order and the first match wins. A negative
            // RankingMax marks an open-ended band. For example, a band with min 1 and max 10
            // matches rank 5, and a band with min 101 and max -1 matches rank 500.
            for (int i = 0; i < config.Count; i++)
            {
                Lenus33Rank_config conf = config[i] as Lenus33Rank_config;
                if (conf.RankingMax < 0)
                {
                    if (rank >= conf.RankingMin)
                    {
                        rankGradeTempId = conf.RandID;
                        break;
                    }
                }
                else
                {
                    if (rank >= conf.RankingMin && rank <= conf.RankingMax)
                    {
                        rankGradeTempId = conf.RandID;
                        break;
                    }
                }
            }
            return rankGradeTempId;
        }

        /// <summary>
        /// Converts a rank to a grade ID, then returns that grade's Name, or an empty string when
        /// the config has no entry for the ID.
        /// </summary>
        public string GetTeamLenusGradeName(int rank)
        {
            string rank_str = string.Empty;
            int rankId = GetTeamLenusRankGradeId(rank);
            var rankConfiTemp = ConfigMgr.getInstance().getByEntry<Lenus33Rank_config>(rankId);
            if (rankConfiTemp != null)
            {
                rank_str = rankConfiTemp.Name;
            }
            return rank_str;
        }

        /// <summary>
        /// Takes a config ID directly, not a rank, so callers pass the result of
        /// GetTeamLenusRankGradeId.
        /// </summary>
        public string GetTeamLenusGradeIconName(int rankCfgId)
        {
            string icon_str = string.Empty;
            var rankConfiTemp = ConfigMgr.getInstance().getByEntry<Lenus33Rank_config>(rankCfgId);
            if (rankConfiTemp != null)
            {
                icon_str = rankConfiTemp.RandIcon;
            }
            return icon_str;
        }

        /// <summary>
        /// 请求打开经典乱斗信息
        /// </summary>
        public void RequestOpenTeamLenus()
        {
            JNetClient.Obj.LJGet3v3Info_C2S_REQ(1); // 第一次打开经典乱斗 从队伍界面面发送请求 只是创建界面
        }

        /// <summary>
        /// 请求经典乱斗排行榜信息
        /// </summary>
        public void RequestGet3V3OnlyUpdate_Info()
        {
            JNetClient.Obj.LJGet3v3Info_C2S_REQ(0);
        }
        /// <summary>
        /// 请求打开经典乱斗 并开始自动匹配
        /// </summary>
        public void RequestOpenTeamLenusToTeamForWaiting()
        {
            JNetClient.Obj.LJGet3v3Info_C2S_REQ(2); // 队长打开经典乱斗 从队伍界面面发送请求
        }

        /// <summary>
        /// 请求打开经典乱斗 并开始自动匹配 并进入队伍等待状态
        /// </summary>
        public void RequestOpenTeamLenusToTeamForWaitingForTeamMembers()
        {
            JNetClient.Obj.LJGet3v3Info_C2S_REQ(3); // 队员打开经典乱斗 从队伍界面面发送请求
        }

        /// <summary>
        ///经典乱斗弹出 包含经典乱斗自己的排名 这个界面包含匹配时的UI
        /// </summary>
        public void OpenTeamLenusPanle()
        {
            // Reuses the open page when its static reference is set. Otherwise it adds the popup,
            // and shows the info panel in both cases.
            if (PageTeamLenus.obj != null)
            {
                PageTeamLenus.obj.ShowInfoPanel();
            }
            else
            {
                PageTeamLenus mPageTeamLenus = (PageTeamLenus)PageMgr.Add("PopupTeamLenus");
                mPageTeamLenus.ShowInfoPanel();
            }
        }

        public void OpenTeamLenusToTeamForWaitingPanel()
        {
            if (PageTeamLenus.obj != null)
            {
                PageTeamLenus.obj.ShowInfoPanel();
                // Also starts matching at once, as if the match button had been clicked.
                PageTeamLenus.obj.OnClickBtnMatch();
            }
            else
            {
                PageTeamLenus mPageTeamLenus = (PageTeamLenus)PageMgr.Add("PopupTeamLenus");
                mPageTeamLenus.ShowInfoPanel();
                mPageTeamLenus.OnClickBtnMatch();
            }
        }

        public void OpenTeamLenusToTeamForWaitingPanelForTeamMembers()
        {
            if (PageTeamLenus.obj != null)
            {
                PageTeamLenus.obj.ShowInfoPanel();
            }
            else
            {
                PageTeamLenus mPageTeamLenus = (PageTeamLenus)PageMgr.Add("PopupTeamLenus");
                mPageTeamLenus.ShowInfoPanel();
            }
            // Opens the team waiting popup only if none exists, filling it from the player's troop
            // and fight-state info with the TeamLenus entry type.
            if (PageFormATeamFightWaiting.obj == null)
            {
                PageFormATeamFightWaiting mPageFormATeamFightWaiting = (PageFormATeamFightWaiting)PageMgr.Add("PopupFormATeamFightWaiting");
                mPageFormATeamFightWaiting.OpenUiOfNew(Info.mySelfTroopInfo, Info.troopFightStateList, PageFormATeamFightWaiting.PageEnterType.TeamLenus, 0);
            }
        }

        /// <summary>
        /// 获取当前乱斗的蓝队队长
        /// </summary>
        /// <returns></returns>
        public LJ3V3UserInfo GetBlueTeamCaptainUnitInfo()
        {
            LJ3V3UserInfo mUnitInfo = null;
            if (teamLenusStartBlueInfo == null || teamLenusStartBlueInfo.Count <= 0)
            {
                return null;
            }
            // Returns the first blue entry flagged as captain, or null if none is flagged.
            foreach (var item in teamLenusStartBlueInfo)
            {
                if (item.IsCaption == true)
                {
                    mUnitInfo = item;
                    break;
                }
            }


            return mUnitInfo;
        }
        /// <summary>
        /// 获取当前乱斗的红队队长
        /// </summary>
        /// <returns></returns>
        public LJ3V3UserInfo GetRedTeamCaptainUnitInfo()
        {
            LJ3V3UserInfo mUnitInfo = null;
            if (teamLenusStartBlueInfo == null || teamLenusStartBlueInfo.Count <= 0)
            {
                return null;
            }
            // Returns the first red entry flagged as captain, or null if none is flagged.
            foreach (var item in teamLenusStartRedInfo)
            {
                if (item.IsCaption == true)
                {
                    mUnitInfo = item;
                    break;
                }
            }
            return mUnitInfo;
        }

        /// <summary>
        /// 获取自己在乱斗的队伍队长
        /// </summary>
        /// <returns></returns>
        public LJ3V3UserInfo GetOwnTeamCaptainUnitInfo()
        {
            LJ3V3UserInfo mUnitInfo = null;
            List<LJ3V3UserInfo> userInfo = new List<LJ3V3UserInfo>();
            userInfo.Clear();
            // Chooses the list for the local player's colour, then applies the same first-captain
            // search.
            switch (mTeamColorType)
            {
                case TeamColorType.Blue:
                    userInfo = teamLenusStartBlueInfo;
                    break;
                case TeamColorType.Red:
                    userInfo = teamLenusStartRedInfo;
                    break;
                default:
                    break;
            }

            if (userInfo == null || userInfo.Count <= 0)
            {
                return null;
            }
            foreach (var item in userInfo)
            {
                if (item.IsCaption == true)
                {
                    mUnitInfo = item;
                    break;
                }
            }
            return mUnitInfo;
        }

        /// <summary>
        /// 开启经典乱斗战斗前页面
        /// </summary>
        public void OpenTeamLenusCombatPre()
        {
            // The flags must be set after the page is added and before ShowAllTeamHeroModel, since
            // that call and RealStartBattle read them.
            CommonFun.RemoveTopBreak();
            PageTeamLenusCombatPre temLenusState = (PageTeamLenusCombatPre)PageMgr.Add("PopupTeamLenusCombatPre");
            temLenusState.isTest = false;
            temLenusState.testType = -1;
            temLenusState.ShowAllTeamHeroModel();
        }

        /// <summary>
        /// 测试用的经典乱斗战斗前页面
        /// </summary>
        public void OpenTeamLenusCombatPreForTest()
        {
            // Test variant: testType 1 makes RealStartBattle pop the page when the countdown ends,
            // instead of starting a battle.
            CommonFun.RemoveTopBreak();
            PageTeamLenusCombatPre temLenusState = (PageTeamLenusCombatPre)PageMgr.Add("PopupTeamLenusCombatPre");
            temLenusState.isTest = true;
            temLenusState.testType = 1;
            temLenusState.ShowAllTeamHeroModel();
        }
    }
