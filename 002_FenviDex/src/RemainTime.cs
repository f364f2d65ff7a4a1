/*
 * Keeps named countdown and looping timers in one static dictionary keyed by the EType value,
 * measured against Time.realtimeSinceStartup so they run on real time regardless of time scale.
 * Set or SetLoop must register a timer first; until then Check returns false and Get, GetF and
 * GetLoop return 0. Check restarts a timer the moment it reports expiry, so polling it turns a
 * one-shot countdown into a repeating alarm. GetLoop counts whole periods elapsed and carries the
 * leftover fraction into the next period. InitRepeatTpye registers the intervals for the repeat
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemainTime:MonoBehaviour
{
    /// <summary>
    /// State of one timer: the countdown or period length in seconds, and the real-time moment it
    /// was last started.
    /// </summary>
    class EltInfo
    {
        public int remainSec;
        public float startTime;
    }
   // 标准倒计时定义翻页初始化
   public enum EType
   {
       //重复
        eRpeat_CheckRefreshTimeAlarmIcon,
        eRpeat_ConnectChatServer,
        eRpeat_CheckVersion,
        eRpeat_MineInfo,
        eRpeat_DynamicDataUpdate,
        eRpeat_TopBarNewCheck,
        eRpeat_CheckP2PReport,
       
        //循环
        eLoop_MineCandle,
        eLoop_SkillPoint,
        eLoop_Gogi,
        //黑市启用
        eBlackMarketOpen,
        //免费抽奖
        eFreeGacha_Gold,
        eFreeGacha_Cash,

        eCheckRestartApp,
        ePostList,
        eGetServerListTimeout,
        //在线礼包
        eEventOpen,

        eCarnivalEventOpen,
        eCarnivalEventReward,
        eGuildWar,
        ePremDimPullList,
        eGuildWarRemainTime,
        eGuildWarFinishRemainTime,
        eNextArenaBattle,
        //腾讯用户登入
        eLoginTencent,

        //黑市商城
        eBlackShopMallRefreshRemainTime,

   }
   /// <summary>
   /// Static, so every caller shares the same timers for the whole process; keys are the int value
   /// of EType.
   /// </summary>
   private static Dictionary<int, EltInfo> dicTimer = new Dictionary<int, EltInfo>();


    /// <summary>
    /// 期限を過ぎているかをチェック
    /// </summary>
    public static bool Check(EType type)
    {
        int key = (int)type;
        if (!dicTimer.ContainsKey(key))
        {
            return false;
        }

        // GetF already rounds up, so 0.3 s left reads as 1 and only exact expiry gives 0.
        float remainTime = GetF(type);
       
        if (remainTime <= 0)
        {
            // Restarting from now means the next true comes only after another full remainSec;
            // with interval 5 and polling every frame, Check is true about every 5 s.
            dicTimer[key].startTime = Time.realtimeSinceStartup;  
            return true;
        }
        return false;
    }


    /// <summary>
    /// 残タイマー取得
    /// </summary>
    public static int Get(EType type)
    {
        return Mathf.CeilToInt(GetF(type));
    }
    public static float GetF(EType type)
    {
        int key = (int)type;
        if (!dicTimer.ContainsKey(key))
        {
            return 0;
        }
        // Example: remainSec 10, started 3.4 s ago, gives 6.6, rounded up to 7; the Max keeps it
        // from going below 0 once overdue.
        return Mathf.CeilToInt(Mathf.Max(0, dicTimer[key].remainSec - (Time.realtimeSinceStartup - dicTimer[key].startTime)));
    }


    /// <summary>
    /// 繰り返し回数取得
    /// </summary>
    public static int GetLoop(EType t)
    {
        int key = (int)t;
        if (!dicTimer.ContainsKey(key))
        {
            return 0;
        }
        // Example: period 60 and 130 s elapsed gives 2 finished loops.
        int loopCoin = Mathf.FloorToInt((Time.realtimeSinceStartup - dicTimer[key].startTime) / dicTimer[key].remainSec);
        if (loopCoin > 0)
        {
            // Repeat(130, 60) is 10, so the start moves to 10 s ago; the extra 10 s count toward
            // the next loop and the same loops are not counted again on the next call.
            float fMargin = Mathf.Repeat(Time.realtimeSinceStartup - dicTimer[key].startTime, (float)dicTimer[key].remainSec);

            dicTimer[key].startTime = Time.realtimeSinceStartup - fMargin;
        }
        return loopCoin;
    }


    /// <summary>
    /// 重复埋点初始化
    /// </summary>
    public static void InitRepeatTpye()
    {
        Set(EType.eRpeat_CheckRefreshTimeAlarmIcon, 1);
        Set(EType.eRpeat_ConnectChatServer, 5);
        Set(EType.eRpeat_MineInfo, 180);
        Set(EType.eRpeat_DynamicDataUpdate, 900);
        Set(EType.eRpeat_TopBarNewCheck, 30);
        Set(EType.eRpeat_CheckP2PReport, 5);
    }

    /// <summary>
    /// 设置计数器
    /// </summary>
    public static void Set(EType t, int remainSec)
    {
        int key = (int)t;
        if(!dicTimer.ContainsKey(key))
        {
            dicTimer.Add(key, new EltInfo());
        }
        // Calling Set on an existing timer restarts it with the new length.
        dicTimer[key].startTime = Time.realtimeSinceStartup;
        dicTimer[key].remainSec = remainSec;
    }

    /// <summary>
    /// 设置周期计数器
    /// </summary>
    public static void SetLoop(EType t, int remainSec, int loopSec)
    {
        int key = (int)t;
        if(!dicTimer.ContainsKey(key))
        {
            dicTimer.Add(key, new EltInfo());
        }
        // Backdates the start so the first loop ends after remainSec instead of loopSec: with
        // loopSec 60 and remainSec 15 the start is now minus 45, GetLoop first returns 1 after 15
        // s, then once per 60 s.
        dicTimer[key].startTime = (Time.realtimeSinceStartup - loopSec) + remainSec;
        dicTimer[key].remainSec = loopSec;
    }
}
