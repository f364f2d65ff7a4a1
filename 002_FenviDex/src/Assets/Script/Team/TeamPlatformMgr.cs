/*
 * A singleton holds three callbacks and runs a polling coroutine on CoroutineMgr. After PrepareUI
 * records the dungeon type, the coroutine calls EntranceSwitch once per frame until it returns
 * true or 30 real-time seconds pass. Either way it then clears all three callbacks. Quit and
 * MemberChanged only forward to OnQuit and OnStateChange when they are set, so callers must
 * register handlers again after each clear.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Script.Team
{
    public class TeamPlatformMgr
    {
        /// <summary>
        /// Created lazily on the first read of single and then reused for the whole run.
        /// </summary>
        private static TeamPlatformMgr _single;
        public OutFunc                 EntranceSwitch;//-true离开，false保留
        public OutFunc                 OnStateChange;
        public OutFunc                 OnQuit;

        private JDict.EDunType       _dunType;

        private Coroutine _prepareCoroutine;
        private float     _prepareStartTime;
        /// <summary>
        /// Timeout in seconds, measured against realtimeSinceStartup, so pausing or scaling
        /// Time.timeScale does not stretch it.
        /// </summary>
        private float     _prepareOutTime = 30;

        public static TeamPlatformMgr single
        {
            get { return _single ?? (_single = new TeamPlatformMgr()); }
        }

        public JDict.EDunType Type { get { return _dunType; } }

        /// <summary>
        /// 进入之前的会话
        /// </summary>
        public void PrepareUI(JDict.EDunType dunType)
        {
            _dunType = dunType;
            // Overwrites the stored handle without stopping a coroutine already started by an
            // earlier call.
            _prepareCoroutine = CoroutineMgr.single.StartCoroutine(_PrepareUI());
        }

        public void StopPrepareUI()
        {
            // Only stops the coroutine; the handle and all three callbacks stay assigned.
            if (_prepareCoroutine != null)
            {
                CoroutineMgr.single.StopCoroutine(_prepareCoroutine);
            }
        }

        private IEnumerator _PrepareUI()
        {
            // With no EntranceSwitch the coroutine ends at once without ClearState, so
            // OnStateChange and OnQuit keep their values.
            if (EntranceSwitch == null) yield break;
            _prepareStartTime = Time.realtimeSinceStartup;

            while (!EntranceSwitch())
            {
                // Example: if EntranceSwitch keeps returning false, the first frame where elapsed
                // time reaches 30.0 s clears the state and exits.
                if (Time.realtimeSinceStartup - _prepareStartTime >= _prepareOutTime)
                {
                    ClearState();
                    yield break;
                }
                yield return null;
            }
            ClearState();
        }

        /// <summary>
        /// Both exit paths of the coroutine end here, so every callback must be assigned again
        /// before the next PrepareUI.
        /// </summary>
        void ClearState()
        {
            _prepareCoroutine = null;
            EntranceSwitch = null;
            OnStateChange = null;
            OnQuit = null;
        }

        /// <summary>
        /// 检查队伍状态，用于地图传送出入口
        /// </summary>
        /// <param name="checkMemberCount">检查队伍人数</param>
        /// <param name="checkReady">是否检查准备状态</param>
        /// <returns></returns>
        public bool GetTeamState(int checkMemberCount, bool checkReady)
        {
            var count = 0;
            if (count < checkMemberCount)
                return false;

            if (checkReady)//队伍准备阶段
            {
            }
            return true;
        }

        /// <summary>
        /// 退出队伍
        /// </summary>
        public void Quit()
        {
            // The null check makes Quit a no-op after ClearState has run or before any handler is
            // set.
            if (OnQuit != null)
                OnQuit();
        }



        private void MemberChanged()
        {
            if (OnStateChange != null)
                OnStateChange();
        }

        /// <summary>
        /// One signature serves all three callbacks; the bool result is read only for
        /// EntranceSwitch.
        /// </summary>
        public delegate bool OutFunc();
    }
}
