/*
 * Keeps a two-way map between integer message IDs and message types, so an ID can be turned into a
 * Type and a Type back into its ID. The static constructor builds both dictionaries once, before
 * either lookup method is first used, from the MessageHandle attributes placed on this class. The
 * two maps are filled together from the same attributes, so each is the inverse of the other.
 * Adding a message type means adding one attribute line above the class.
 */
using System;
using System.Collections.Generic;

namespace Proto
{
    /// <summary>
    /// 引擎用的类型, 方便查找
    /// </summary>
    [MessageHandle(typeof(C2M_Login), -906183536)]
    [MessageHandle(typeof(M2C_Login), -872672856)]
    [MessageHandle(typeof(C2M_GetMapRoom), -96177689)]
    [MessageHandle(typeof(M2C_GetMapRoom), 448649267)]
    [MessageHandle(typeof(C2M_CreateRoom), -226792076)]
    [MessageHandle(typeof(M2C_CreateRoom), 582770040)]
    [MessageHandle(typeof(C2M_JoinMap), -191737837)]
    [MessageHandle(typeof(M2C_JoinMap), 685131375)]
    [MessageHandle(typeof(C2M_StartRoom), -1329691934)]
    [MessageHandle(typeof(M2C_StartRoom), 549249386)]
    [MessageHandle(typeof(Task_M2C_StartRoom), -190117094)]
    [MessageHandle(typeof(C2M_GetAllRoom), -1955303284)]
    [MessageHandle(typeof(M2C_GetAllRoom), -1408378672)]
    [MessageHandle(typeof(C2M_ViewSimulater), 1275593303)]
    [MessageHandle(typeof(M2C_ViewSimulater), 1399955411)]
    [MessageHandle(typeof(C2M_IsSceneReady), 1697594002)]
    [MessageHandle(typeof(M2C_IsSceneReady), -2122631810)]
    [MessageHandle(typeof(C2M_GetRecordData), -836049621)]
    [MessageHandle(typeof(M2C_GetRecordData), -177404085)]
    [MessageHandle(typeof(C2M_BeginRoomLogin), 577967668)]
    [MessageHandle(typeof(M2C_BeginRoomLogin), -862310608)]
    [MessageHandle(typeof(Action_PlayerOperation), 32995602)]
    [MessageHandle(typeof(Action_PlayerFireSkill), 1283936316)]
    [MessageHandle(typeof(Action_DirChanged), -1803391180)]
    [MessageHandle(typeof(Action_Quit), 1593958088)]
    [MessageHandle(typeof(Action_DebugCommand), 1127707214)]
    [MessageHandle(typeof(Notify_ElementJoinState), -486718800)]
    [MessageHandle(typeof(Notify_ElementExitState), -555331619)]
    [MessageHandle(typeof(Notify_SyncFrame), 1431332373)]
    [MessageHandle(typeof(Notify_SetMoveDir), 675954206)]
    [MessageHandle(typeof(Notify_SetMoveNegDir), -1659640166)]
    [MessageHandle(typeof(Notify_SetMoveDirOwner), 971540816)]
    [MessageHandle(typeof(Notify_UnitStopMove), 1167174888)]
    [MessageHandle(typeof(Notify_UnitSetTargetBest), -112893507)]
    [MessageHandle(typeof(Notify_CreateUnit), 877437310)]
    [MessageHandle(typeof(Notify_SetInitData), 142409569)]
    [MessageHandle(typeof(Notify_CreateSkill), 1265386389)]
    [MessageHandle(typeof(Notify_CreateSkillRandom), 1411488258)]
    [MessageHandle(typeof(Notify_FireSkillFailedState), -177753100)]
    [MessageHandle(typeof(Notify_FireSkillFailedTime), -1404581158)]
    [MessageHandle(typeof(Notify_FireSkillFailedDefault), 263675336)]
    [MessageHandle(typeof(Notify_OnSkillRemoveEffect), 86631098)]
    [MessageHandle(typeof(Notify_StopSkill), -1824364275)]
    [MessageHandle(typeof(Notify_UnitPush), 254745281)]
    [MessageHandle(typeof(Notify_ZeroPush), 1818934259)]
    [MessageHandle(typeof(Notify_PerBroadcastHit), 595316184)]
    [MessageHandle(typeof(Notify_PerRefreshNPCBuff), -976475969)]
    [MessageHandle(typeof(Notify_PerStartRiot), 1689782965)]
    [MessageHandle(typeof(Notify_PerBattleResult), -343694715)]
    [MessageHandle(typeof(Notify_UnitForward), 1078216320)]
    [MessageHandle(typeof(Notify_UnitSetAngle), -1411530070)]
    [MessageHandle(typeof(Notify_TagIn), -1018867047)]
    [MessageHandle(typeof(Notify_AllUnitsReady), -19485833)]
    [MessageHandle(typeof(Notify_SyncTime), -2079473354)]
    [MessageHandle(typeof(Notify_StartTick), -1019835457)]
    [MessageHandle(typeof(Notify_SlowDown), 1144626600)]
    [MessageHandle(typeof(Notify_AllLoadingFinish), -1067622430)]
    [MessageHandle(typeof(Notify_ShowNextNode), -1373965691)]
    [MessageHandle(typeof(Notify_OnBuffAdd), -1465201031)]
    [MessageHandle(typeof(Notify_OnBuffEnd), -658894121)]
    [MessageHandle(typeof(Notify_SetCDRate), 2075514902)]
    [MessageHandle(typeof(Notify_UnitEndCharge), 142207823)]
    [MessageHandle(typeof(Notify_UnitEndLifeTimer), -176295075)]
    [MessageHandle(typeof(Notify_UnitChangeHP), 799162943)]
    [MessageHandle(typeof(Notify_Die), 1436759613)]
    [MessageHandle(typeof(Notify_UnitChangeSkillEnergy), -1610614492)]
    [MessageHandle(typeof(Notify_UnitUpdateShield), -109059624)]
    [MessageHandle(typeof(Notify_UnitStartGhost), -1586999997)]
    [MessageHandle(typeof(Notify_UnitEndGhost), -1006237540)]
    [MessageHandle(typeof(Notify_UnitStopMotion), -510882051)]
    [MessageHandle(typeof(Notify_UnitResumeMotion), -1252213877)]
    [MessageHandle(typeof(Notify_UnitChangeSheep), -1281404293)]
    [MessageHandle(typeof(Notify_UnitSetPosition), -565692606)]
    [MessageHandle(typeof(Notify_ShowTopic), 1173212769)]
    [MessageHandle(typeof(Notify_StartFreeMove), -1106466170)]
    [MessageHandle(typeof(Notify_ShowMesh), -866690624)]

    public sealed class MessageHandleTypes
    {
        // Maps a message ID to its type; GetTypeByIndex reads it.
        static Dictionary<int, Type> _types;
        // Maps a type back to its message ID; GetTypeIndex reads it.
        static Dictionary<Type, int> _typeToIndexs;

        // If two attributes share an ID or a type, Dictionary.Add throws here. The class's type
        // initializer then fails, and every later use of the class throws
        // TypeInitializationException.
        static MessageHandleTypes()
        {
            _types = new Dictionary<int, Type>();
            _typeToIndexs = new Dictionary<Type, int>();
            Type mType = (typeof(MessageHandleTypes));
            // With inherit set to false, only attributes written on this class itself are read.
            // Because an attribute type is passed, the result is an array of that type, so the as
            // cast does not yield null.
            MessageHandleAttribute[] attrs = mType.GetCustomAttributes(typeof(MessageHandleAttribute), false) as MessageHandleAttribute[];
            // The order of the attributes does not matter, because each one is keyed by its own ID
            // and type.
            for (int i = 0; i < attrs.Length; i++)
            {
                // Add is used rather than the indexer, so a repeated ID fails at once instead of
                // silently replacing an earlier type.
                _types.Add(attrs[i].HandleID, attrs[i].Type);
                // Filled in the same step as the ID map, so the two maps always hold the same
                // pairs.
                _typeToIndexs.Add(attrs[i].Type, attrs[i].HandleID);
            }
        }


        // For example, -906183536 returns typeof(C2M_Login). An ID with no attribute returns null
        // rather than throwing, so callers must check the result.
        public static Type GetTypeByIndex(int index)
        {
            Type ret = null;
            // TryGetValue leaves ret null on a miss. Its bool result is ignored, because null
            // already signals a miss.
            _types.TryGetValue(index, out ret);
            return ret;
        }

        // For example, typeof(Notify_ShowMesh) gives true with index -866690624. A type with no
        // attribute gives false, and index is set to 0.
        public static bool GetTypeIndex(Type t, out int index)
        {
            return _typeToIndexs.TryGetValue(t, out index);
        }
    }
}
