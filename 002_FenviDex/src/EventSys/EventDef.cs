using UnityEngine;

namespace EventSys
{
    /// <summary>
    /// 事件的回调函数
    /// </summary>
    /// <param name="transUnit">事件相关单位的Transform</param>
    /// <param name="key">事件键</param>
    /// <param name="skillUid">技能的Uid</param>
    /// <param name="effAni">触发事件的动画</param>
    public delegate void CallEvent(Transform transUnit, EventKey key, int skillUid, EffectSys.EffAni effAni);
}
